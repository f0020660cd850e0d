public static class ObjectExtensions
{
    /// <summary>
    /// True for an object that has been destroyed but is still referenced; false for a live
    /// object and for a plain null reference.
    /// </summary>
    public static bool IsDestroyed(this UnityEngine.Object obj)
    {
        return obj == null && !ReferenceEquals(obj, null);
    }
}

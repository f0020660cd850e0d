using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One shop entry. "BALL_COLOUR" products keep an HTML colour in attributes["colour"];
/// "BALL_SPR" products keep an index into GameController.ballSprites in attributes["index"].
/// </summary>
[Serializable]
public class Product
{
    public string name;
    public string type;
    public Dictionary<string, string> attributes;
}

public class Shop : MonoSingleton<Shop>
{
    // Resources/Purchases.json
    private const string catalogue = "Purchases";

    private List<Product> products;

    void Awake()
    {
        LoadProducts();
    }

    public List<Product> Products { get { return products; } }

    private void LoadProducts()
    {
        TextAsset json = Resources.Load<TextAsset>(catalogue);
        Purchases purchases = JsonConvert.DeserializeObject<Purchases>(json.text);
        products = (purchases != null && purchases.products != null) ? purchases.products : new List<Product>();
    }
}

/*
 * Callback interface that receives one result of a type R constrained to Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
	{
		void onResult (R arg_Result_1);
	}
}

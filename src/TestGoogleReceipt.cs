/*
 * On start, parses the receipt text set in the inspector and logs whether the result came out as a
 * GooglePlayReceipt.
 */
using UnityEngine;
using UnityEngine.Purchasing.Security;
using DALTETEC_MiniJSON;

public class TestGoogleReceipt  : MonoBehaviour 
{
	public string Receipt; 
	public GooglePlayReceipt Result; 
	

	// Use this for initialization
	void Start () 
	{
		Result = Json.Deserialize(Receipt) as GooglePlayReceipt;

		Debug.Log("Valide: "+ (Result == null ? false : true));

		
	
	}
}

// Stand-in for the Facebook SDK example scenes' Facebook.Unity.Example.MenuBase: an OnGUI screen
// that draws the subclass's GetGui, then the last response HandleResult was given.
using UnityEngine;

namespace Facebook.Unity.Example
{
	public abstract class MenuBase : MonoBehaviour
	{
		protected string LastResponse { get; set; }

		protected abstract void GetGui();

		protected bool Button(string label)
		{
			return GUILayout.Button(label);
		}

		protected void LabelAndTextField(string label, ref string text)
		{
			GUILayout.Label(label);
			text = GUILayout.TextField(text);
		}

		protected void HandleResult(IResult result)
		{
			if (result == null)
				LastResponse = "Null Response";
			else if (!string.IsNullOrEmpty(result.Error))
				LastResponse = "Error Response: " + result.Error;
			else if (result.Cancelled)
				LastResponse = "Cancelled Response: " + result.RawResult;
			else
				LastResponse = "Success Response: " + result.RawResult;
		}

		void OnGUI()
		{
			GetGui();
			if (!string.IsNullOrEmpty(LastResponse))
				GUILayout.Label(LastResponse);
		}
	}
}

/*
 * Debug menu page that reads a product string from a text field and, on button press, passes it to
 * the Facebook canvas pay dialog with action "purchaseitem" and quantity 1, reporting back through
 * HandleResult.
 */
using Facebook.Unity;
using FyberPlugin;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        public Pay()
        {
        }

       protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }          
            GUILayout.Space(10f);
        }

        void CallFBPay()
       {
           FB.Canvas.Pay(payProduct, "purchaseitem", 1, null, null, null, null, null, HandleResult);
           
      }

    }


}

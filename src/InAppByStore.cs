/*
 * A serializable group of in-app purchase entries, tagged with the store they belong to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

[Serializable]
public class InAppByStore
{
    public AppStore Store;
    public List<InAppManager.IAP> Iap = new List<InAppManager.IAP>();
}

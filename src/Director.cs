using UnityEngine;
using SimpleJSON;
using Input = Event.Input;

#if UNITY_WEBPLAYER
using System.Web;
#endif

using Country = Currency.Country;
using Item = Currency.Item;

public class Director : MonoBehaviour {
    public Material fadeMaterial;
    public Material fadeMaterialAdditive;

    public static Director Instance;
    public static ViewManager ViewManager;

    public static CloudClient CloudClient {
        get {
            return GameDirector.Instance.CloudClient;
        }
    }
}

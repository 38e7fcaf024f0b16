using UnityEngine;
using SimpleJSON;

#if UNITY_WEBPLAYER
using System.Web;
#endif


public class Director : MonoBehaviour {
    public Material fadeMaterial;
    public Material fadeMaterialAdditive;

    public static Director Instance;
    public static ViewManager ViewManager;

    void Awake() {
        Instance = this;
    }

    public static CloudClient CloudClient {
        get {
            return GameDirector.Instance.CloudClient;
        }
    }
}

/*
 * Unity component with three public entry points: one opens a terms page in the system browser
 * matched to the current language, one asks a plugin singleton for a permission and shows a layer,
 * and one loads the intro scene.
 */
using UnityEngine;

public class permission : MonoBehaviour {
    public GameObject layer;

    public void OnProcessing(){

        string url;
        // Only Korean and Japanese get their own page; both Chinese variants and any other
        // language value fall back to the English page.
        switch (Localization.language) {
            case "Korean":
                url = "http://admin.terms-host.example/provision/provision.php?lang=ko";
                break;
            case "English":
                url = "http://admin.terms-host.example/provision/provision.php?lang=en";
                break;
            case "Japanese":
                url = "http://admin.terms-host.example/provision/provision.php?lang=jp";
                break;
            case "ChineseSimplified":
                url = "http://admin.terms-host.example/provision/provision.php?lang=en";
                break;
            case "ChineseTraditional":
                url = "http://admin.terms-host.example/provision/provision.php?lang=en";
                break;
            default:
                url = "http://admin.terms-host.example/provision/provision.php?lang=en";
                break;
        }

        Application.OpenURL (url);
    }

    public void ReqPermission(){
        SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.requestPermission ();
        // The layer field must be assigned, or SetActive throws after the request has already been
        // sent.
        layer.SetActive (true);
    }
    public void LoadIntro() {
        // Loads the intro scene through the shared UIManager instance.
        FenbeNia.PrinoToSingletonNewGameObject<UIManager>.Instance.LoadLevel (UIManager.Scene.intro, false);
    }
}

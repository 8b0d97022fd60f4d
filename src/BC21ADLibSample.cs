/*
 * Drives two ad libraries from a Unity scene. Start sets up BC21ADLib for portrait at 720x1280 and
 * then starts BecomeAdPlugin. Its InitAdComplete event is subscribed in OnEnable, which Unity runs
 * before Start, and removed in OnDisable. When that event reports success, front and icon ads are
 * requested and the main banner is shown from the front-closed and mid-active states. Public
 * methods request single ad types or switch orientation, and the Escape key requests the end ad.
 */
using UnityEngine;

public class BC21ADLibSample : MonoBehaviour
{
    static BC21ADLib.Del initClosedAdFrontDel;
    /// <summary>
    /// Each delegate is created once on first use and kept in a static field, so repeated requests
    /// and every instance of this component reuse the same object.
    /// </summary>
    static BC21ADLib.Del closedAdFrontDel;

    // Use this for initialization
    void Start()
    {
        BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait,
                       new Vector2(720, 1280), true, true);

		BecomeAdPlugin.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY);
    }

    // Update is called once per frame
    void Update()
    {
        // on Android back
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            BC21ADLib.ReqADEnd();            
        }
    }

    void OnEnable()
    {
        BecomeAdPlugin.InitAdComplete += initAdComplete;
    }

    void OnDisable()
    {
        BecomeAdPlugin.InitAdComplete -= initAdComplete;
    }

    void initAdComplete(bool flag)
    {
        if (flag)
        {
            if (BecomeAdPlugin.Instance.isInitSuccess)
            {
                if (initClosedAdFrontDel == null)
                {
                    initClosedAdFrontDel = new BC21ADLib.Del(ClosedAdFrontDel);
                }

                BC21ADLib.ReqADFront(initClosedAdFrontDel, true);
                BC21ADLib.ReqADIcon(true);
            }

            // The banner is shown whenever the flag is true, even if isInitSuccess is false and no
            // front or icon ad was requested.
            BecomeAdPlugin.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
    }

    static void ClosedAdFrontDel()
    {
        bool isMainScene = true; // main scene must true
        if (isMainScene)
        {
            BecomeAdPlugin.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
        else
        {
            BecomeAdPlugin.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
	}

    public void InitDomain(int domain)
    {
        BC21ADLib.domain = (BC21ADLib.Domain)domain;
    }
    
    public void InitOri(int ori)
    {
        BC21ADLib.orientation = (BC21ADLib.Orientation)ori;
        // Zero selects portrait with a 720x1280 reference resolution; any other value, such as 1,
        // selects landscape at 1280x720.
        if (ori == 0)
        {
            BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);
        }
    }

    public void Front()
    {
        if (closedAdFrontDel == null)
        {
            closedAdFrontDel = new BC21ADLib.Del(ClosedAdFrontDel);
        }
        BC21ADLib.ReqADFront(closedAdFrontDel, true);
    }

    public void Mid()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
    }

    public void Mid4AniPos()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
    }

    public void Mid4AniScale()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.scale);
    }

    public void Icon()
    {
        BC21ADLib.ReqADIcon(true);
    }

    public void IconInGame()
    {
        BC21ADLib.ReqADIngameIcon(new Vector2(-280, 560));
    }

    public void EndPort()
    {
        // Orientation and reference resolution are set before the end request, in the same pairs
        // InitOri uses.
        BC21ADLib.orientation = BC21ADLib.Orientation.portrait;
        BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);
        BC21ADLib.ReqADEnd();
    }

    public void EndLand()
    {
        BC21ADLib.orientation = BC21ADLib.Orientation.landscape;
        BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);
        BC21ADLib.ReqADEnd();
    }

    public void HideAD()
    {
        BC21ADLib.HideADIcon();
    }
}

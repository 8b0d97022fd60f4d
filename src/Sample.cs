using UnityEngine;

/// <summary>
/// Shows the offerwall calls in use: four buttons open each wall, and a handler on
/// Event_OfferwallSuccess logs the granted points.
/// </summary>
public class Sample : MonoBehaviour
{
    //-------------------------------------
    // EXAMPLE_START
    //-------------------------------------

    void OnEnable()
    {
        // Subscribing here is what makes GivePointForUser return true, so the handlers confirm
        // rewards only while this component is enabled.
        BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
    }

    void OnDisable()
    {
        // Unsubscribing on disable keeps the static event from holding a disabled or destroyed
        // object.
        BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
    }


    // 오퍼월1 , 2, 3 에 의해서 보상이 확정 되었을때 호출되는 함수입니다.
    private void OfferwallSuccess(int point)
    {
        Debug.Log("Offerwall Recive point : " + point);
    }

    void OnGUI()
    {
        // The buttons fill the screen width and stop 50 pixels above the bottom edge.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - 50));
        if (GUILayout.Button("Show TNK", GUILayout.Height(100)))
        {
            BecomeOfferwallAds.Instance.ShowOfferwallTnk();
        }
        if (GUILayout.Button("Show Adpopcorn", GUILayout.Height(100)))
        {
            BecomeOfferwallAds.Instance.ShowOfferwallAdpopcorn();
        }

        if (GUILayout.Button("Show Nas", GUILayout.Height(100)))
        {
            BecomeOfferwallAds.Instance.ShowOfferwallNas();
        }

        if (GUILayout.Button("Show Tapjoy", GUILayout.Height(100)))
        {
            BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
        }

        GUILayout.EndArea();
    }

    //-------------------------------------
    // EXAMPLE_END
    //-------------------------------------
}

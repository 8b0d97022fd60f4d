/*
 * Declares two callbacks: one for a popup click and one for the popup's cancel button.
 */
using UnityEngine;

namespace IgaworksUnityAOS
{
    interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}

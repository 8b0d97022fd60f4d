/*
 * A grid cell for one ending: on Start it takes its index from its own name. It then shows either
 * the locked state with a price or the unlocked title with the saved character.
 */
using UnityEngine;

    public class UI_EndingGridItem : MonoBehaviour {
        public GameObject chars;
        public UILabel lblTitle;
        public UILabel lblNo;
        public UILabel lblPrice;
        public GameObject[] goType;

        // Use this for initialization
        void Start() {
            UpdateUI();
        }

        // Update is called once per frame
        void Update() {

        }

        public void UpdateUI() {
            int index = FenbeNia.Util.StringRemoveStartToInt(name, "endingGridItem(Clone)");
            // A null entry means this ending is not unlocked. From index 24 on, the price label
            // shows localized text and a different button sprite instead of Constants.EndingPrice.
            if (PData.endingData[index] == null) {
                goType[0].SetActive(true);
                if (index >= 24) {
                    lblPrice.text = Localization.Get("text1");
                    lblPrice.transform.localPosition = new Vector2(-10f, 5f);
                    lblPrice.transform.parent.GetComponent<UISprite>().spriteName = "btn_p14_3";
                }
                else lblPrice.text = Constants.EndingPrice.ToString();

            }
            else {
                lblTitle.text = PData.endingData[index].EndingTitle;
                goType[0].SetActive(false);
                chars.GetComponent<UI_Char>().SetEndingCharUI(PData.endingData[index].charSetData);
            }
            // Displayed numbers are one-based: index 0 shows "NO.1".
            lblNo.text = "NO." + (index + 1).ToString();
        }
    }

/*
 * Draws a layered character from sprite slots (body, face, hair, style) and, on a panel of depth
 * 5, moves it around with a coroutine state machine that is selected by name. The sprite setters
 * choose a look from one of three sources: the player's current PData level and charSetData, a
 * saved gallery or ending record, or the fixed basic sprites. The history, gallery, ending and
 * final-type setters mark the character as a history view, so later InitCharUI calls leave it
 * alone. SetState switches between wandering inside a box and walking to queued item objects. Each
 * pickup plays a particle, a body or hair animation and a temporary face swap, then the character
 * goes back to wandering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using FenbeNia;

public class UI_Char : MonoBehaviour {
    public enum State {
        AutoMove,
        Move,
        Idle,
    }
	/// <summary>
	/// FSMMain reads this on each loop. Because the coroutine is started by string, each value's
	/// name must match a coroutine method in this class.
	/// </summary>
	public State state;
    public GameData.CharSetData cData;
    bool isNewState = false;
    bool isHistoryChar = false;

    /// <summary>
    /// Items to walk to. SetState(Move) fills it and Move drains it in order.
    /// </summary>
    Queue<GameObject> itemGO = new Queue<GameObject>();

    public GameObject character;
    public GameObject[] charType;
    public UISprite[] body;
    public UISprite[] body_after;
    public GameObject[] getItemBodyAni;
    public GameObject getItemHairAni;
    public UISprite[] face;
    public UISprite[] hair;
    public UISprite[] style;
    public UISprite style_after;
    public float idleTime = 0.15f;
    /// <summary>
    /// Current wander direction on each axis (+1 or -1). _AutoMove flips these at the box edges,
    /// and they persist between AutoMove runs.
    /// </summary>
    int autoMoveDirX = -1, autoMoveDirY = -1;
    public GameObject[] particleGetItem;
    /// <summary>
    /// Holds the face[1] and face[2] sprite names while the pickup face is shown, so that
    /// SetFaceGetItem(false) can put them back.
    /// </summary>
    public string[] facePre = new string[2];

    void Awake() {
	}

	void Start() {
        Init();
        InitUI();
	}

	// Update is called once per frame
	void Update() {
    }

    public void Init() {
    }

    void InitUI() {
        InitCharUI();
        // Only the character on a panel of depth 5 runs the movement state machine; other copies
        // stay still.
        if (GetComponent<UIPanel>().depth == 5) StartCoroutine(FSMMain());
    }

    void OnClick(GameObject gui) {
        Debug.Log("gui.name : " + gui.name);
        if (gui.name == string.Empty) {
            
        } else if (gui.name == string.Empty) {
            
        }
    }

    void OnDragOver(GameObject gui) {
        Debug.Log("gui.name : " + gui.name);
        if (gui.name == string.Empty) {

        }
    }

    public void InitCharUI() {
        // The history, gallery and ending setters set this flag. If one of them ran before Start,
        // returning here keeps the saved look from being replaced by the player's current data.
        if (isHistoryChar) return;
        Debug.Log("Init Char UI");
        if (PData.Lv != 0) {
            for (int i = 0; i < face.Length; i++) {
                face[i].gameObject.SetActive(true);
            }
            // Every style slot except the last is shown. The last slot is controlled only by
            // SetLv5CharUI and the basic setups.
            for (int i = 0; i < style.Length - 1; i++) {
                style[i].gameObject.SetActive(true);
            }
        }
        UpdateCharUI();
    }

    public void UpdateCharUI() {
        if (PData.Lv == 0) {
            body[0].spriteName = "c_b0";
            body[1].spriteName = "c_b0_0";
        }
        else {
            body[0].spriteName = "c_b1";
            body[1].spriteName = "c_b1_0";
            body_after[1].spriteName = "c_b1_0";
        }
        // Levels 0 and 1 use the fixed basic sprites. Level 2 and up copy all ten sprite names
        // from PData.charSetData, and only level 5 also shows the extra hair and style layers.
        if (PData.Lv <= 0) {
            SetBasicCharUI(0);
        }
        else if (PData.Lv == 1) {
            SetBasicCharUI(1);
        }
        else if (PData.Lv >= 2) {
            hair[0].spriteName = PData.charSetData.hair[0];
            hair[1].spriteName = PData.charSetData.hair[1];
            hair[2].spriteName = PData.charSetData.hair[2];
            face[0].spriteName = PData.charSetData.face[0];
            face[1].spriteName = PData.charSetData.face[1];
            face[2].spriteName = PData.charSetData.face[2];
            style[0].spriteName = PData.charSetData.style[0];
            style[1].spriteName = PData.charSetData.style[1];
            style[2].spriteName = PData.charSetData.style[2];
            style[3].spriteName = PData.charSetData.style[3];

            // style_after mirrors the third style sprite, so the overlay layer matches it.
            style_after.spriteName = style[2].spriteName;
            style_after.gameObject.SetActive(true);

            if (PData.Lv == 5) SetLv5CharUI(true);
        }
    }

    /// <summary>
    /// Shows or hides the extra hair[2] and style[3] layers. style[3]'s first child is shown only
    /// when its sprite is "h_a1", so this must run after style[3].spriteName is set.
    /// </summary>
    void SetLv5CharUI(bool set) {
        hair[2].gameObject.SetActive(set);
        style[3].gameObject.SetActive(set);

        if (style[3].spriteName == "h_a1") style[3].transform.GetChild(0).gameObject.SetActive(true);
        else style[3].transform.GetChild(0).gameObject.SetActive(false);
    }

    public void UpdateChar(GameData.CharSetData cData) {
        isHistoryChar = true;
        // Final types 화떡녀 and 존예보스 swap the layered character for a single texture taken from
        // UI_Ingame.finalCharTxSource at the enum's index. 성괴녀 and none build the layered
        // character from cData. Any other value changes nothing except the history flag.
        switch ((Constants.FinalType)cData.finalType) {
            case Constants.FinalType.화떡녀:
                charType[0].SetActive(false);
                charType[1].SetActive(true);
                charType[1].GetComponent<UITexture>().mainTexture = FindObjectOfType<UI_Ingame>().finalCharTxSource[(int)Constants.FinalType.화떡녀];
                break;
            case Constants.FinalType.존예보스:
                charType[0].SetActive(false);
                charType[1].SetActive(true);
                charType[1].GetComponent<UITexture>().mainTexture = FindObjectOfType<UI_Ingame>().finalCharTxSource[(int)Constants.FinalType.존예보스];
                break;
            case Constants.FinalType.성괴녀:
            case Constants.FinalType.none:
                charType[0].SetActive(true);
                // Resets visibility and body sprites to the level 1 base first; the cData copy
                // below then overrides the sprite names.
                SetBasicCharUI(1);
                hair[0].spriteName = cData.hair[0];
                hair[1].spriteName = cData.hair[1];
                hair[2].spriteName = cData.hair[2];
                face[0].spriteName = cData.face[0];
                face[1].spriteName = cData.face[1];
                face[2].spriteName = cData.face[2];
                style[0].spriteName = cData.style[0];
                style[1].spriteName = cData.style[1];
                style[2].spriteName = cData.style[2];
                style[3].spriteName = cData.style[3];

                style_after.spriteName = style[2].spriteName;
                style_after.gameObject.SetActive(true);

                SetLv5CharUI(true);

                // 성괴녀 then replaces face[0] and hides the other two face layers.
                if (cData.finalType == (int)Constants.FinalType.성괴녀) SetSurgiholic();
                break;
        }
    }

    /// <summary>
    /// idx 0 and 1 are the basic levels. Higher values read saved record idx-2 of the given beauty
    /// line: idx 2 shows record 0, and idx 5 shows record 3 with the level 5 layers on, while idx 2
    /// to 4 hide them.
    /// </summary>
    public void SetHistoryCharUI(int beautyLine, int idx) {
        isHistoryChar = true;
        if (idx <= 1) {
            SetBasicCharUI(idx);
            return;
        }
        hair[0].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].hair[0];
        hair[1].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].hair[1];
        hair[2].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].hair[2];
        face[0].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].face[0];
        face[1].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].face[1];
        face[2].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].face[2];
        style[0].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].style[0];
        style[1].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].style[1];
        style[2].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].style[2];
        style[3].spriteName = PData.galleryData[beautyLine].charSetData[idx-2].style[3];

        style_after.spriteName = style[2].spriteName;
        style_after.gameObject.SetActive(true);

        if (idx >= 5) SetLv5CharUI(true);
        else SetLv5CharUI(false);
    }

    /// <summary>
    /// Shows a saved look with the level 5 layers always on, whatever level the look came from.
    /// </summary>
    public void SetGalleryCharUI(GameData.CharSetData cData) {
        isHistoryChar = true;
        SetBasicCharUI(1);
        hair[0].spriteName = cData.hair[0];
        hair[1].spriteName = cData.hair[1];
        hair[2].spriteName = cData.hair[2];
        face[0].spriteName = cData.face[0];
        face[1].spriteName = cData.face[1];
        face[2].spriteName = cData.face[2];
        style[0].spriteName = cData.style[0];
        style[1].spriteName = cData.style[1];
        style[2].spriteName = cData.style[2];
        style[3].spriteName = cData.style[3];

        style_after.spriteName = style[2].spriteName;
        style_after.gameObject.SetActive(true);

        SetLv5CharUI(true);
    }

    public void SetEndingCharUI(GameData.CharSetData cData) {
        isHistoryChar = true;
        UpdateChar(cData);
    }

    /// <summary>
    /// Only 0 and 1 change anything. Level 0 hides the face and style layers beyond the base. Level
    /// 1 turns them back on and loads the basic sprites, and it hides hair[2] and style[3], which
    /// only the level 5 layout shows.
    /// </summary>
    public void SetBasicCharUI(int lv) {
        if (lv == 0) {
            for (int i = 0; i < style.Length - 1; i++) {
                style[i].gameObject.SetActive(false);
            }
            body[0].spriteName = "c_b0";
            body[1].spriteName = "c_b0_0";
            face[0].spriteName = "d_f_basic";
            face[1].gameObject.SetActive(false);
            face[2].gameObject.SetActive(false);
            hair[0].spriteName = "f_h_basic";
            hair[1].spriteName = "a_h_basic0";
            hair[2].gameObject.SetActive(false);
        }
        else if (lv == 1) {
            for (int i = 0; i < face.Length; i++) {
                face[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < style.Length - 1; i++) {
                style[i].gameObject.SetActive(true);
            }
            body[0].spriteName = "c_b1";
            body[1].spriteName = "c_b1_0";
            body_after[1].spriteName = "c_b1_0";
            face[0].spriteName = "d_f_basic_0";
            face[1].spriteName = "d_f_basic_1";
            face[2].spriteName = "d_f_basic_2";
            hair[0].spriteName = "f_h_basic";
            hair[1].spriteName = "a_h_basic1";
            hair[2].gameObject.SetActive(false);
            style[0].spriteName = "e_t_basic0";
            style[1].spriteName = "e_b_basic0";
            style[2].spriteName = "e_s_basic0";
            style[3].gameObject.SetActive(false);

            // style_after receives the sprite but is not activated here.
            style_after.spriteName = style[2].spriteName;
        }
    }

    /// <summary>
    /// Pairs with ResetFailHair, which restores hair[0] from PData.charSetData rather than from the
    /// sprite replaced here.
    /// </summary>
    public void FailHair() {
        hair[0].spriteName = "fail";
        hair[1].gameObject.SetActive(false);
    }

    public void ResetFailHair() {
        hair[1].gameObject.SetActive(true);
        hair[0].spriteName = PData.charSetData.hair[0];
    }

    /// <summary>
    /// Starts the coroutine named after the current state and waits for it to end before reading
    /// state again. A SetState call therefore takes effect only after the running state finishes:
    /// AutoMove ends after about two idleTime steps, and Move ends when its queue is empty.
    /// </summary>
    IEnumerator FSMMain() {
        while (true) {
            isNewState = false;
            yield return StartCoroutine(state.ToString());
        }
    }

    /// <summary>
    /// Calling this with Move while already moving only adds to the queue, which the running Move
    /// loop picks up. A null item is queued too and ends that Move run; the state is still Move, so
    /// FSMMain starts Move again for the rest of the queue.
    /// </summary>
    public void SetState(State _state, GameObject go = null) {
        isNewState = true;
        state = _state;
        if (state == State.Move) itemGO.Enqueue(go);
    }

    /// <summary>
    /// Started without being awaited. For walkingTime seconds it switches body[1] between the
    /// rotation built here and identity every half stepTime, restarting the body_after[1] tween at
    /// each switch.
    /// </summary>
    IEnumerator Walking(float walkingTime, float stepTime) {
        DateTime time = DateTime.Now.AddSeconds(walkingTime);
        while (DateTime.Now < time) {
            body[1].transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
            FenbeNia.Util.TweenResetStart(body_after[1].gameObject, false, idleTime / 2f);
            yield return new WaitForSeconds(stepTime / 2f);

            body[1].transform.localRotation = Quaternion.identity;
            FenbeNia.Util.TweenResetStart(body_after[1].gameObject, false, idleTime / 2f);
            yield return new WaitForSeconds(stepTime / 2f);
        }
    }

    /// <summary>
    /// One wander cycle of two half-steps. Each half-step switches the body rotation and runs a
    /// 10-unit tween lasting idleTime.
    /// </summary>
    IEnumerator AutoMove() {
        body[1].transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
        FenbeNia.Util.TweenResetStart(body_after[1].gameObject, false, idleTime / 2f);
        _AutoMove(ref autoMoveDirX, ref autoMoveDirY);
        yield return new WaitForSeconds(idleTime);

        body[1].transform.localRotation = Quaternion.identity;
        FenbeNia.Util.TweenResetStart(body_after[1].gameObject, false, idleTime / 2f);
        _AutoMove(ref autoMoveDirX, ref autoMoveDirY);
        yield return new WaitForSeconds(idleTime);
    }

    /// <summary>
    /// Bounces the character inside x from -280 to 280 and y from -140 to 230. A direction flips
    /// only once the position is past an edge, so the character can overshoot by one step; for
    /// example, x 285 sets dirX to -1 and the next target x is 275.
    /// </summary>
    void _AutoMove(ref int dirX, ref int dirY) {
        int speed = 10;
        int maxX = 280, maxY = 140;
        float x = character.transform.localPosition.x, y = character.transform.localPosition.y;
        if (x < -maxX) dirX = 1;
        else if (x > maxX) dirX = -1;

        if (y < -maxY) dirY = 1;
        else if (y > maxY + 90) dirY = -1;

        character.GetComponent<TweenPosition>().duration = idleTime;
        // Starting from the previous target keeps consecutive steps continuous. After Move, the
        // previous target is the walk target already reached.
        character.GetComponent<TweenPosition>().from = character.GetComponent<TweenPosition>().to;
        character.GetComponent<TweenPosition>().to = new Vector2(x = x + dirX * speed, y = y + dirY * speed);
        FenbeNia.Util.TweenResetStart(character);
    }

	IEnumerator Move() {
		while (itemGO.Count > 0) {
			GameObject go = itemGO.Dequeue();

            // Unity treats destroyed objects as false, so a destroyed item ends this Move run
            // instead of throwing. The same check repeats after every wait.
            if (!go) yield break;
			character.GetComponent<TweenPosition>().enabled = false;
			character.GetComponent<TweenPosition>().from = new Vector2(character.transform.localPosition.x, character.transform.localPosition.y);
            // Targets a point 60 to the right of and 30 above the item, with y capped at -200 for
            // low items: an item at (100, -250) gives (160, -200), and one at (100, 50) gives
            // (160, 80).
            character.GetComponent<TweenPosition>().to = new Vector2(go.transform.localPosition.x + 60f, (go.transform.localPosition.y <= -200f) ? -200f : go.transform.localPosition.y + 30f);
			character.GetComponent<TweenPosition>().method = UITweener.Method.EaseOut;

            float distance = Vector3.Distance(character.GetComponent<TweenPosition>().from, character.GetComponent<TweenPosition>().to);
            float walkingTime = idleTime * 2f;
            // Step time shrinks as distance grows. With idleTime 0.15 the walk lasts 0.3 s, and
            // 300 units gives stepTime 0.3 / 3 = 0.1, one switch every 0.05 s. The walk takes
            // walkingTime whatever the distance.
            StartCoroutine(Walking(walkingTime, walkingTime / (distance / 100f)));
			FenbeNia.Util.TweenResetStart(character, false, walkingTime);
			// The extra 0.1 s lets the tween finish before the pickup.
			yield return new WaitForSeconds(walkingTime + 0.1f);

			// Reset to Linear so the following AutoMove steps move at an even speed.
			character.GetComponent<TweenPosition>().method = UITweener.Method.Linear;

            if (!go) yield break;
			go.GetComponent<UI_Item>().GetItem();
            yield return new WaitForSeconds(0.15f);

            if (!go) yield break;
            // The item's idx selects both the particle prefab and the tab, so particleGetItem
            // needs an entry for each idx an item can have.
            GameObject particle = UIManagerBase<UIManager>.AddChildParticle(gameObject, particleGetItem[go.GetComponent<UI_Item>().idx]);
            Constants.Tab itemTab = ((Constants.Tab)go.GetComponent<UI_Item>().idx);
            switch (itemTab) {
                case Constants.Tab.헤어:
                    particle.transform.localPosition = new Vector2(0f, 200f);
                    getItemHairAni.SetActive(true);
                    break;
                case Constants.Tab.얼굴:
                    particle.transform.localPosition = new Vector2(0f, 200f);
                    break;
                case Constants.Tab.패션:
                    particle.transform.localPosition = new Vector2(0f, -400f);
                    SetBodyGetItem(true);
                    break;
            }
            SetFaceGetItem(true);
			// The pickup effects stay on for the walk length plus 0.2 s, then are undone according
			// to the tab.
			yield return new WaitForSeconds(walkingTime + 0.2f);
            switch (itemTab) {
                case Constants.Tab.헤어:
                    getItemHairAni.SetActive(false);
                    break;
                case Constants.Tab.얼굴:
                    break;
                case Constants.Tab.패션:
                    SetBodyGetItem(false);
                    break;
            }
            SetFaceGetItem(false);
		}
        // The queue is empty, so the character goes back to wandering.
        SetState(State.AutoMove);
	}

    /// <summary>
    /// Level 0 has its own body animation. At higher levels the top and bottom style layers are
    /// hidden while the animation plays.
    /// </summary>
    void SetBodyGetItem(bool set) {
        if (PData.Lv <= 0) {
            getItemBodyAni[0].SetActive(set);
        }
        else {
            getItemBodyAni[1].SetActive(set);
            style[0].gameObject.SetActive(!set);
            style[1].gameObject.SetActive(!set);
        }
    }

    public void SetSurgiholic() {
        face[0].spriteName = "0_e0";
        face[1].gameObject.SetActive(false);
        face[2].gameObject.SetActive(false);
    }

    public void SetFaceActive() {
        face[1].gameObject.SetActive(true);
        face[2].gameObject.SetActive(true);
    }

    /// <summary>
    /// Calls must pair true then false. true saves face[1] and face[2] into facePre and false
    /// writes them back, so a second true in a row would save the pickup sprites instead.
    /// </summary>
    void SetFaceGetItem(bool set) {
        if (PData.Lv <= 0) {
            if (set) face[0].spriteName = "d_f_basic_3";
            else face[0].spriteName = "d_f_basic";
        }
        else {
            if (set) {
                facePre[0] = face[1].spriteName;
                facePre[1] = face[2].spriteName;
                face[1].spriteName = "d_f_d_0";
                face[2].spriteName = "d_f_d_1";
            } else {
                face[1].spriteName = facePre[0];
                face[2].spriteName = facePre[1];
            }
        }

        // Scales the three face parents to 1.1 and lowers face[2]'s parent by 10. false resets
        // them to scale one and the origin, overwriting any other value they had.
        if (set) {
            float scale = 1.1f;
            float offsetY = -10f;
            face[0].transform.parent.localScale = new Vector2(scale, scale);
            face[1].transform.parent.localScale = new Vector2(scale, scale);
            face[2].transform.parent.localScale = new Vector2(scale, scale);
            face[2].transform.parent.localPosition = new Vector2(0f, offsetY);
        }
        else {
            face[0].transform.parent.localScale = Vector2.one;
            face[1].transform.parent.localScale = Vector2.one;
            face[2].transform.parent.localScale = Vector2.one;
            face[2].transform.parent.localPosition = Vector2.zero;
        }
    }
}

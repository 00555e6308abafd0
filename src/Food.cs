/*
 * Drives one food icon in a three-slot scrolling strip. iconFood sets it up from a sprite and its
 * ScrollFood, and startIcon slides it to its first x. moveIcon then shifts it one slot per button
 * press with iTween. _id is the slot index, and slots 0 to 2 sit at x = 3.4 × _id. An icon pushed
 * past either end is tweened aside, then removed and destroyed in onComplete. iconFood must run
 * before startIcon, because only iconFood stores scrollFood.
 */
using UnityEngine;

using System.Collections.Generic;

public class Food : MonoBehaviour {

    public TextMesh textMesh;

    public int _id;
    public Icon icon;
    public string _tag;

    private int idFood;

    private ScrollFood scrollFood;
    int positionList;

    private float distance = 3.4f;

    public void iconFood(Sprite _icon, ScrollFood _scrollFood, int _idFood) {

        // The tag is the sprite name up to its first '.', so "a.b" gives "a". It is the key later
        // passed to ScrollFood.deleteFood.
        string[] splitName = _icon.name.Split('.');
        _tag = splitName[0];

        icon.setTag(_tag);
        icon.setId(_id);
        idFood = _idFood;
        icon.putImageIcon(_icon, _scrollFood, this);
        putTotalAmount();

        scrollFood = _scrollFood;
    }

    public string nameIcon() {
        return _tag;
    }

    public void activateDrag(bool _value) {
        icon.statusBlock(_value);
    }

    public void putTotalAmount() {

        List<InventoryData.Food> fridgeFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();

        // Shows the Amount of the fridge entry whose IdFood matches idFood; getPostionList covers
        // the case where nothing matches.
        textMesh.text = fridgeFood[getPostionList()].Amount.ToString();
    }

    public void deleteFood() {
        Destroy(gameObject);
    }

    public void moveIcon(string _position) {

        // Dragging stays blocked while the icon moves, and the in-slot tweens turn it back on
        // through activateDrag(true).
        icon.statusBlock(false);

        float zValue = 0;

        // Example: _id 2 becomes 1, so the icon moves to x 3.4 and z 1 after a 0.1 s delay. Slot 0
        // gets a 0.2 s delay instead of none.
        if (_position == "btn_Left") {
            _id -= 1;

            if (_id == 1) {
                zValue = 1;
            }

            float timeDelay = _id / 10f;

            if (_id == 0) {
                timeDelay = 0.2f;
            }

            // _id -1 sends the icon to x −(3.4 + 6) = −9.4, and onComplete then deletes it.
            if (_id <= -1) {

                if (transform.position.x > -9) {
                    iTween.Stop(gameObject);
                    iTween.MoveTo(gameObject, iTween.Hash("x", ((distance * Mathf.Abs(_id) + 6) * -1), "z", 0, "time", 0.5f, "islocal", true, "easetype", "easeOutQuad", "onComplete", "onComplete", "oncompletetarget", gameObject));

                }

            } else if (_id >= 0) {

                if (transform.position.x > -9) {
                    iTween.MoveTo(gameObject, iTween.Hash("x", ((distance * _id)), "z", zValue, "time", 0.4f, "delay", timeDelay, "islocal", true, "easetype", "easeOutQuad", "onComplete", "activateDrag", "onCompleteparams", true, "oncompletetarget", gameObject));
                }
            }

        } else if (_position == "btn_Right") {
            _id += 1;

            if (_id == 1) {
                zValue = 1;
            }

            float timeDelay = _id / 15f;

            // Example: _id 3 goes to x 3.4 × 2 + 6 = 12.8, and onComplete deletes it.
            if (_id >= 3) {

                if (transform.position.x < 9) {

                    iTween.Stop(gameObject);
                    iTween.MoveTo(gameObject, iTween.Hash("x", ((distance * (_id - 1)) + 6), "z", 0, "time", 0.5f, "islocal", true, "easetype", "easeOutQuad", "onComplete", "onComplete", "oncompletetarget", gameObject));

                }

            } else if (_id < 3) {

                if (transform.position.x < 9) {

                    iTween.MoveTo(gameObject, iTween.Hash("x", ((distance * _id)), "z", zValue, "time", 0.4f, "delay", timeDelay, "islocal", true, "easetype", "easeOutQuad", "onComplete", "activateDrag", "onCompleteparams", true, "oncompletetarget", gameObject));
                }

            }
        }

        putTotalAmount();
        icon.setId(_id);
    }

    public void startIcon(string _position) {

        int totalIcons = scrollFood.arrayIcons();
        float amountToMove;

        if (_position == "btn_Left") {

            // The left start is 6.8, or 3.4 with one icon and 5 with two. The other side starts at
            // 0, 3.4 or 1. A delay of _id/15 s staggers the arrivals.
            amountToMove = (distance * 2);

            if (totalIcons == 1) {
                amountToMove = (distance * 1);
            }
            else if (totalIcons == 2) {
                amountToMove = 5f;
            }

            iTween.MoveTo(gameObject, iTween.Hash("x", amountToMove, "time", 0.5f, "delay", (_id / 15f), "islocal", true, "easetype", "easeOutQuad", "onComplete", "activateDrag", "onCompleteparams", true, "oncompletetarget", gameObject));

        }
        else {

            amountToMove = 0;

            if (totalIcons == 1) {
                amountToMove = (distance * 1);
            }
            else if (totalIcons == 2) {
                amountToMove = 1f;
            }

            iTween.MoveTo(gameObject, iTween.Hash("x", amountToMove, "time", 0.3f, "delay", (_id / 15f), "islocal", true, "easetype", "easeOutQuad", "onComplete", "activateDrag", "onCompleteparams", true, "oncompletetarget", gameObject));

        }
        
    }

    private void onComplete() {

        // Only icons shifted outside slots 0 to 2 are removed; in-slot tweens call activateDrag
        // instead.
        if (_id < 0 || _id > 2) {
            scrollFood.deleteFood(_tag);
            Destroy(gameObject);
        }

    }

    public int getIdFood() {
        return idFood;
    }

    public int getPostionList() {

        List<InventoryData.Food> fridgeFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();

        // The loop scans the whole list, so the last matching index wins. With no match, the
        // previous positionList is returned, which starts at 0.
        for (int i = 0; i < fridgeFood.Count; i++) {

            if (fridgeFood[i].IdFood == idFood) {
                positionList = i;
            }
        }

        return positionList;
    }
}

/*
 * One achievement: its title (what the tweet names), the boards or perfect boards that earn it,
 * its badge on the result screen (the sprite named as its id), and the places it was sent to,
 * kept as Places flags in PlayerPrefs under "sent" and its id.
 */
using System;
using UnityEngine;

public class Ach {

    readonly string id;
    readonly string title;
    readonly int boards;
    readonly int perfect;

    GameObject badge;

    public Ach(string id, string title, int boards, int perfect) {
        this.id = id;
        this.title = title;
        this.boards = boards;
        this.perfect = perfect;
    }

    public bool EarnedBy(int boards, int perfect) {
        return boards >= this.boards && perfect >= this.perfect;
    }

    public override string ToString() {
        return title;
    }

    public GameObject ToGameObject() {
        badge = Utility.GameObjectFromSprite(Array.Find(Resources.LoadAll<Sprite>("Badges"), (Sprite s) => s.name == id));
        return badge;
    }

    // Reports it unlocked; once that succeeds it counts as sent to Google Play.
    public void GooglePlay() {
        Social.ReportProgress(id, 100.0, (bool success) => {
            if (success) {
                MarkAsSent(Places.GooglePlay);
            }
        });
    }

    public void MarkAsSent(Places place) {
        PlayerPrefs.SetInt("sent" + id, place.SendTo(PlayerPrefs.GetInt("sent" + id)));
        PlayerPrefs.Save();
    }

    public bool WasSentTo(Places place) {
        return place.WasSentTo(PlayerPrefs.GetInt("sent" + id));
    }

    // Tints the badge on screen with the colour of the place it was sent to.
    public void Special(Places place) {
        badge.renderer.material.color = place == Places.Twitter ? Color.cyan : Color.green;
    }
}

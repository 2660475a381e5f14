using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Registers the seven scenes with the engine stand-in, loads scene 0 and runs its first frame (so
/// its Start methods have run, as before the first touch on a device). Each builder lists what
/// its scene file would hold; the blank filler then gives every field left unset a placeholder.
/// </summary>
public static class Boot
{
    public static void Start()
    {
        Register(0, "GamePlay", GameScene.Build);
        Register(1, "Stat", () =>
        {
            Add<StatPage>("StatPage");
            Add<StatModePage>("StatModePage");
        });
        Register(2, "Language", () => { });
        Register(3, "MoreGames", () =>
        {
            GameObject item = Go("MoreGameItem", Go("Prefabs", null, false).transform);
            item.AddComponent<RawImage>();
            item.AddComponent<Button>();
            item.AddComponent<MoreGameUiItem>();
            Set(Go("MoreGamesUi").AddComponent<MoreGamesUi>(), "itemPrefab", item);
        });
        Register(4, "Shop", () =>
        {
            Tagged("UICharacterCanvas").AddComponent<Canvas>();
            Tagged("Balance").AddComponent<Text>();
            Tagged("BallLockInfo");
            Tagged("CharacterLockInfo");
            Add<Animator>("Holder", Tagged("StarInfo").transform);
            Add<Button>("RemoveAd");
            Add<CharacterRotation>("CharacterRotation");
        });
        Register(5, "GameMode", () =>
        {
            ModeSelect select = Add<ModeSelect>("ModeSelect");
            // The menu's own order, which differs from the stair layouts' at 3 to 5.
            string[] order = { "classic", "reverse", "flat", "vanish", "slash", "one_chance", "flip", "spike", "multiple" };
            select.selectionSpriteList = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                select.selectionSpriteList[i] = Go(order[i] + "Selected", select.transform);
            }
            select.scrollTime = 0.5f;
        });
        Register(6, "FortuneWheel", () =>
        {
            IncentiveWheelPage page = Add<IncentiveWheelPage>("IncentiveWheelPage");
            page.celebration = Go("celebration", page.transform, false);
        });
        EngineHost.LoadScene(0);
        EngineHost.Frame();
    }

    /// <summary>
    /// Registers a builder followed by the blank filler over every object it made.
    /// </summary>
    static void Register(int index, string name, Action build)
    {
        EngineHost.RegisterScene(index, name, () =>
        {
            HashSet<object> before = new HashSet<object>(EngineHost.AllObjects, ReferenceEqualityComparer.Instance);
            build();
            List<GameObject> made = new List<GameObject>();
            foreach (GameObject g in EngineHost.AllObjects)
            {
                if (!before.Contains(g))
                {
                    made.Add(g);
                }
            }
            Fill(made);
        });
    }

    /// <summary>
    /// What serves every scene, kept across loads under scene 0's persistent GameServices object:
    /// texts, sounds, the Back key and the popup (a popup opened at a game over stays up through
    /// the reload), whose parts live under its canvas so that they show only while it is open.
    /// </summary>
    public static void Common(Transform parent)
    {
        Add<Localize>("Localize", parent);
        Add<SoundManager>("SoundManager", parent);
        Add<Navigation>("Navigation", parent);
        Notification popup = Add<Notification>("Notification", parent);
        Transform canvas = Go("canvas", popup.transform, false).transform;
        popup.canvas = canvas.gameObject;
        popup.buttons = new GameObject[4];
        popup.buttonTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            popup.buttons[i] = Go("button" + i, canvas);
            popup.buttonTexts[i] = Add<Text>("buttonText" + i, popup.buttons[i].transform);
        }
        // The revival offer counts down on its icon and closes itself when time runs out.
        popup.UIRevivalImage = Go("UIRevivalImage", canvas);
        popup.UIRevivalImage.AddComponent<Revival>();
        Fill(popup, canvas);
    }

    static GameObject Tagged(string tag)
    {
        GameObject g = Go(tag);
        g.tag = tag;
        return g;
    }
}

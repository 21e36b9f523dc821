/*
 * Builds the objects behind the resource paths the game loads. Register maps each path to a
 * builder with Engine.RegisterPrefab. Each builder makes a fresh object tree with Make and fills
 * the component fields the game code reads. Dialogs share a message label and localized button
 * holders. The box prefab gets four type variants, each with white and black art, plus a coin.
 * Each character cell gets a uniquely numbered select button through the shared CellCount.
 */
using UnityEngine;

public static class Prefabs
{
    /// <summary>
    /// These paths are also used by Scenes and by BoxPrefab when they load prefabs through
    /// Resources.
    /// </summary>
    public const string Box = "Prefab/InGame/Box";
    public const string CoinEffect = "Prefab/InGame/FX_Item_Gold_hit";
    public const string Cell = "Prefab/UI/UI_CharacterCell";

    /// <summary>
    /// Numbers the cell select buttons. Scenes resets it to 0 when the lobby is built, and the
    /// increment comes before use, so the next cell made gets SelectButton1.
    /// </summary>
    public static int CellCount;

    public static void Register()
    {
        Engine.RegisterPrefab("Prefab/Sound/AudioController", () => Make.Add<AudioController>(null, "AudioController").gameObject);
        Engine.RegisterPrefab("Prefabs/UI/UI_Waiting", () => Make.Sprite(null, "UI_Waiting", 0f, 0f, "waiting").gameObject);
        Engine.RegisterPrefab("Prefab/UI/UI_Tutorial", Tutorial);
        Engine.RegisterPrefab("Prefab/UI/UI_ExitPopup", ExitPopup);
        Engine.RegisterPrefab("Prefab/UI/Dialog/UI_DialogAlert", Alert);
        Engine.RegisterPrefab("Prefab/UI/Dialog/UI_DialogAlert2", () => Dialog<UI_DialogAlert2>("UI_DialogAlert2").gameObject);
        Engine.RegisterPrefab("Prefab/UI/Dialog/UI_DialogSelect", Select);
        Engine.RegisterPrefab(Box, BoxPrefab);
        Engine.RegisterPrefab(CoinEffect, CoinEffectPrefab);
        Engine.RegisterPrefab(Cell, CellPrefab);
    }

    private static GameObject Tutorial()
    {
        UI_Tutorial tutorial = Make.Add<UI_Tutorial>(null, "UI_Tutorial");
        Make.Sprite(tutorial.gameObject, "TutorialImage", 0f, 0f, "tutorial");
        Make.Button(tutorial.gameObject, "TutorialCloseButton", 300f, 580f, tutorial, "OnClick_Close");
        return tutorial.gameObject;
    }

    private static GameObject ExitPopup()
    {
        UI_ExitPopup popup = Make.Add<UI_ExitPopup>(null, "UI_ExitPopup");
        popup.gameObject.tag = "Popup";
        Make.Label(popup.gameObject, "ExitMessageLabel", 0f, 100f, "Do you want to quit?");
        // Yes sits at x -150 and No at x 150, both at y -100 inside the popup.
        Make.Buttons(popup.gameObject, popup, -150f, -100f, 300f, 0f, "ExitYesButton:OnClick_Yes", "ExitNoButton:OnClick_No");
        return popup.gameObject;
    }

    private static T Dialog<T>(string name) where T : UI_DialogBase
    {
        T dialog = Make.Add<T>(null, name);
        dialog._messageLabel = Make.Label(dialog.gameObject, "MessageLabel", 0f, 100f);
        return dialog;
    }

    private static UIButton DialogButton(UI_DialogBase dialog, string name, float x, string method)
    {
        // Each dialog button is a holder at y -150 carrying a localized label and the actual
        // button. For "Ok" this prints as Ok/OkLabel and Ok/OkButton.
        GameObject holder = Make.Obj(dialog.gameObject, name, x, -150f);
        Make.Add<UILabel>(holder, name + "Label").gameObject.AddComponent<ExtLocalize>();
        return Make.Button(holder, name + "Button", 0f, 0f, dialog, method);
    }

    private static GameObject Alert()
    {
        UI_DialogAlert alert = Dialog<UI_DialogAlert>("UI_DialogAlert");
        // The alert's single button is stored in _noButton and calls OnClose.
        alert._noButton = DialogButton(alert, "Ok", 0f, "OnClose");
        return alert.gameObject;
    }

    private static GameObject Select()
    {
        UI_DialogSelect select = Dialog<UI_DialogSelect>("UI_DialogSelect");
        select._yesButton = DialogButton(select, "Yes", -150f, "OnClick_Yes");
        select._noButton = DialogButton(select, "No", 150f, "OnClick_No");
        return select.gameObject;
    }

    private static GameObject BoxPrefab()
    {
        BoxObject box = Make.Add<BoxObject>(null, "Box");
        GameObject go = box.gameObject;
        box._animation = Make.Clip(go, "BoxLandingAnimation", 0.3f);
        box._landingParticle = Make.Particle(go, "LandingFx");
        // Array order decides which renderer pair each field gets: index 0 Base goes to _boxBase,
        // through index 3 ColorReverse to _boxColorReverse. Art names are lower-cased, for example
        // box_jump2x_white and box_jump2x_black.
        string[] types = { "Base", "Jump2x", "Reverse", "ColorReverse" };
        SpriteRenderer[][] renderers = new SpriteRenderer[types.Length][];
        box._boxTypeObject = new GameObject[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            GameObject type = box._boxTypeObject[i] = Make.Obj(go, types[i]);
            string art = "box_" + types[i].ToLowerInvariant();
            renderers[i] = new[] { Make.Renderer(type, "White", art + "_white"), Make.Renderer(type, "Black", art + "_black") };
        }
        box._boxBase = renderers[0];
        box._boxJump2x = renderers[1];
        box._boxReverse = renderers[2];
        box._boxColorReverse = renderers[3];
        CoinObject coin = Make.Add<CoinObject>(go, "Coin", 0f, 0.45f);
        // The coin's hit effect is loaded from the CoinEffect path, which Register maps before any
        // box is built.
        coin.FX_Item_Gold_hit = Resources.Load(CoinEffect) as GameObject;
        coin.gameObject.AddComponent<SpriteRenderer>().sprite = Make.Art("coin");
        Make.Collider(coin.gameObject, 0.5f, 0.5f);
        box._coinObject = coin.gameObject;
        box._levelUpFlag = Make.Renderer(go, "LevelUpFlag", "flag_levelup", 0f, 0.9f).gameObject;
        box._lockCharacterImage = Make.Add<SpriteRenderer>(go, "LockCharacter", 0f, 0.6f);
        return go;
    }

    private static GameObject CoinEffectPrefab()
    {
        GameObject go = Make.Particle(null, "FX_Item_Gold_hit", 1f).gameObject;
        // The effect prefab is a one-second particle with AutoDestroyParticle added on top.
        go.AddComponent<AutoDestroyParticle>();
        return go;
    }

    private static GameObject CellPrefab()
    {
        UI_CharacterCell cell = Make.Add<UI_CharacterCell>(null, "UI_CharacterCell");
        GameObject go = cell.gameObject;
        cell._characterImage = Make.Add<UI2DSprite>(go, "CharacterImage");
        cell._characterName = Make.Label(go, "NameLabel", 0f, -80f);
        cell._selectFrame = Make.Sprite(go, "SelectFrame", 0f, 0f, "frame_select").gameObject;
        cell._lockObject = Make.Sprite(go, "Lock", 0f, 0f, "icon_lock").gameObject;
        cell._openLevel = Make.Label(cell._lockObject, "OpenLevelLabel", 0f, -40f);
        cell._unlockObject = Make.Sprite(go, "Unlock", 0f, 0f, "icon_gold").gameObject;
        cell._costCount = Make.Label(cell._unlockObject, "CostLabel", 0f, -40f);
        // Prefix ++ numbers the button before it is used, so successive cells get SelectButton1,
        // SelectButton2 and so on. That lets the host's click command tell the cells apart by
        // name.
        Make.Button(go, "SelectButton" + ++CellCount, 0f, 0f, cell, "OnClick_Select");
        return go;
    }
}

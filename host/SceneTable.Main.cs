// The scenes MainGameScene, LevelSelectScene, and the unlock-with-gems window of SplashScreen.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        static void MainScenes()
        {
            Scene("MainGameScene", MainGameScene);
            Scene("LevelSelectScene", LevelSelectScene);
        }

        // Main page: the ring and planet carousels, play, chest, rank, gems and score.
        static void MainGameScene()
        {
            // The camera is tagged MainCamera, so Camera.main resolves to it in this scene.
            Obj("Main Camera", null, "MainCamera", typeof(Camera));
            var rings = Comp<AvatarSlotsManager>("AvatarSlotsManager");
            // Each entry r of Rings is matched to the child named r + "Position" under the ring
            // manager, and the list keeps the order of Rings. If Rings held "Red", the position
            // object would be RedPosition.
            Set(rings, "AvatarPositionsTransform", Rings.Select(r => Child(rings.gameObject, r + "Position").transform).ToList());
            var planets = Comp<PlanetSlotsManager>("PlanetSlotsManager");
            // The planet manager gets the same field, AvatarPositionsTransform, filled from
            // Planets with the same "Position" suffix rule.
            Set(planets, "AvatarPositionsTransform", Planets.Select(p => Child(planets.gameObject, p + "Position").transform).ToList());

            GameObject canvas = Obj("MainCanvas", typeof(Canvas));
            var controller = Comp<MainGameSceneController>("MainGameSceneController", canvas);
            // Each carousel's generator is handed the manager of its own kind: planets for the
            // Planet carousel and rings for the Ring carousel. The snap it returns is what the
            // controller stores.
            Set(controller, "mPlanetHorizontalScrollSnap", Carousel<PlanetsScrollingItemsGenerator>(canvas, "Planet", UIScrollingItemSlotType.Planet, planets));
            Set(controller, "mRingHorizontalScrollSnap", Carousel<AvatarsScrollingItemsGenerator>(canvas, "Ring", UIScrollingItemSlotType.Avatar, rings));
            // The same two manager instances passed to the carousels are stored on the controller
            // as well, so the controller and the generators share one manager per kind.
            Set(controller, "mAvatarTextureManager", rings);
            Set(controller, "mPlanetTextureManager", planets);
            // The caption and the value are separate objects. GemsLabel carries only the
            // localization key labelGems, and GemsText is the Text stored on the controller.
            Label(canvas, "GemsLabel", "labelGems");
            Set(controller, "GemsText", Comp<Text>("GemsText", canvas));
            Label(canvas, "ScoreLabel", "labelScore");
            Set(controller, "ScoreText", Comp<Text>("ScoreText", canvas));
            // PlayButton's Text child reads PLAY, so the click command can find it either by its
            // object name or by that text.
            Btn(canvas, "PlayButton", controller.PlayGame_BTN, "PLAY");

            var chest = Comp<RewardedChestButton>("RewardedChestButton", canvas);
            // The chest button is a child of the chest object and calls that chest's
            // RewardedAdsChest_BTN. The same Button is kept in the chest's myButton field.
            Set(chest, "myButton", Btn(chest.gameObject, "ChestButton", chest.RewardedAdsChest_BTN));
            // The rank number is a TextMeshPro text on the canvas, not inside the rank object. It
            // is stored on a PlayerRankingController that sits on its own object.
            Set(Comp<PlayerRankingController>("PlayerRank", canvas), "TMP_PlayerRankNumber", Comp<TextMeshProUGUI>("PlayerRankNumber", canvas));
        }

        // A carousel: the snap's pages are the slots its generator puts in the scroll rect's content; arrows page it.
        static HorizontalScrollSnap Carousel<T>(GameObject canvas, string kind, UIScrollingItemSlotType type, AvatarRenderTextureManagerAbstract textures) where T : UIScrollingItemsGeneratorAbstract
        {
            // The snap, the scroll rect and the generator of type T share one object, so the
            // GetComponent calls below all read from go.
            GameObject go = Obj(kind + "Carousel", canvas, null, typeof(HorizontalScrollSnap), typeof(ScrollRect), typeof(T));
            GameObject content = Child(go, "Content");
            // The scroll rect's content is the same Content object handed to the generator as its
            // container, so the slots the generator adds are the ones the scroll rect moves.
            go.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            var generator = go.GetComponent<T>();
            Set(generator, "scrollingContentsContainer", content);
            Set(generator, "mAvatarRenderTextureManagerAbstract", textures);
            // GeneratorType tells the generator which slot kind it makes: Planet for the planet
            // carousel and Avatar for the ring carousel.
            Set(generator, "GeneratorType", type);

            // The slot prefab's child objects are named from kind. For kind Planet they are
            // PlanetName, PlanetPrice, PlanetLock, PlanetLevels and PlanetCompletion.
            GameObject prefab = Prefab(kind + "Slot", typeof(UIScrollingItemSlot));
            var slot = prefab.GetComponent<UIScrollingItemSlot>();
            Set(slot, "ObjectNameLabel", Comp<Text>(kind + "Name", prefab));
            Set(slot, "ObjectPriceLabel", Comp<Text>(kind + "Price", prefab));
            Set(slot, "LockedImage", SlotButton(prefab, kind + "Lock", slot.UnlockImage_BTN));
            Set(slot, "PlanetLevelSelectImage", SlotButton(prefab, kind + "Levels", slot.PlanetLevelSelect_BTN));
            Set(slot, "CompletitionImageFill", Comp<Image>(kind + "Completion", prefab));
            // The prefab is handed to the generator only after every slot field above is set.
            Set(generator, "UIScrollingSlotPrefab", prefab);

            var snap = go.GetComponent<HorizontalScrollSnap>();
            // The arrows are placed on the canvas rather than inside the carousel. The kind prefix
            // keeps the two carousels' arrows apart, for example PlanetPrev and RingPrev.
            Btn(canvas, kind + "Prev", snap.PreviousScreen, "<");
            Btn(canvas, kind + "Next", snap.NextScreen, ">");
            return snap;
        }

        // An image with a button wired to the slot's own method (re-pointed at each copy of the prefab).
        static Image SlotButton(GameObject prefab, string name, UnityEngine.Events.UnityAction action)
        {
            GameObject go = Child(prefab, name, typeof(Image), typeof(Button));
            go.GetComponent<Button>().onClick.AddListener(action);
            // Only an image whose name ends in Levels starts inactive. PlanetLevels and RingLevels
            // start hidden, while PlanetLock and RingLock start active.
            go.SetActive(!name.EndsWith("Levels"));
            return go.GetComponent<Image>();
        }

        /// <summary>
        /// Builds a LocalizedStringLabel whose target Text sits on the label's own object and whose
        /// lookup key is key. The Text's string is left unset here.
        /// </summary>
        static void Label(GameObject parent, string name, string key)
        {
            var label = Comp<LocalizedStringLabel>(name, parent);
            Set(label, "TextLabel", label.gameObject.AddComponent<Text>());
            Set(label, "localizedString", key);
        }

        // Level select: the planet's levels, each a copy of the level item prefab in the scroll container.
        static void LevelSelectScene()
        {
            Obj("Main Camera", null, "MainCamera", typeof(Camera));
            // A texture manager for the planet preview, placed at the scene root outside the
            // canvas.
            Comp<SingleObjectToTextureManager>("PlanetPreview");
            GameObject canvas = Obj("LevelSelectCanvas", typeof(Canvas));
            var controller = Comp<LevelSelectSceneController>("LevelSelectSceneController", canvas);
            // Unlike the achievements list, this scroll view also gets an Image.
            GameObject scroll = Obj("LevelsScrollView", canvas, null, typeof(ScrollRect), typeof(Image));
            GameObject container = Child(scroll, "ScrollContainer");
            scroll.GetComponent<ScrollRect>().content = (RectTransform)container.transform;
            // The controller receives the same container three times: as the scroll rect's
            // content, as ScrollContainer, and as the Transform contentPanel.
            Set(controller, "scrollRect", scroll.GetComponent<ScrollRect>());
            Set(controller, "ScrollContainer", container);
            Set(controller, "contentPanel", container.transform);
            Set(controller, "PlanetNameText", Comp<Text>("PlanetNameText", canvas));

            // The level item prefab carries both the item manager and the play trigger. Its unlock
            // button calls the prefab's own manager.
            GameObject item = Prefab("LevelScrollItem", typeof(PlayLevelItemManager), typeof(PlayLevelBtnTrigger));
            var manager = item.GetComponent<PlayLevelItemManager>();
            Button unlock = Comp<Button>("UnlockLevelButton", item);
            unlock.onClick.AddListener(manager.UnlockLevel_BTN);
            Set(manager, "UnlockLevelButton", unlock);
            Set(controller, "LevelScrollItemPrefab", item);

            // These two buttons show "<" and "^" as their text, which the click command can also
            // match.
            Btn(canvas, "BackButton", controller.BackButton_BTN, "<");
            Btn(canvas, "TopButton", controller.GoToTop_BTN, "^");
        }

        // SplashScreen's unlock window: hidden canvas with the price, the user's gems and the unlock, shop and close buttons.
        static void UnlockWindow(GameObject go)
        {
            // UnlockWindow is not a scene of its own. SplashScreen calls it with the child it has
            // just made with an UnlockWithGemsManager, so the GetComponent call finds that
            // manager.
            var unlock = go.GetComponent<UnlockWithGemsManager>();
            // The unlock canvas is a child of the manager's object. The panel holding every text
            // and button is a child of that canvas.
            GameObject canvas = Child(go, "UnlockCanvas", typeof(Canvas));
            GameObject panel = Child(canvas, "UnlockWindowPanel");
            Set(unlock, "MainCanvas", canvas.GetComponent<Canvas>());
            Set(unlock, "WindowPanel", panel);
            // Each of these three objects shares its name with the TextMeshPro field it fills, so
            // a single loop sets all three.
            foreach (string text in new[] { "TitleText_TMP", "DescriptionText_TMP", "GemsToUnlock" })
                Set(unlock, text, Comp<TextMeshProUGUI>(text, panel));
            Set(unlock, "TotalGems", Comp<Text>("TotalGems", panel));
            // Each button's label field is named apart from the button. For example,
            // UnlockButton's label goes into UnlockButton_UnlockLabel_TMP, and the label object is
            // a child of its button.
            Set(unlock, "UnlockButton", WindowButton(unlock, panel, "UnlockButton", "UnlockButton_UnlockLabel_TMP", unlock.Unlock_BTN));
            Set(unlock, "ShopButton", WindowButton(unlock, panel, "ShopButton", "ShopBTNLabel_TMP", unlock.GoToShop_BTN));
            Set(unlock, "CloseButton", WindowButton(unlock, panel, "CloseButton", "CloseBTNLabel_TMP", unlock.Close_BTN));
            Set(unlock, "LevelsToUnlockARing", 8);
            Set(unlock, "LevelsToUnlockAPlanet", 9);
        }

        /// <summary>
        /// The handler arrives as System.Action and is wrapped in a lambda for onClick. The
        /// button's TextMeshPro label is stored on the manager under the name label, and the button
        /// is returned for the caller to store.
        /// </summary>
        static Button WindowButton(UnlockWithGemsManager unlock, GameObject panel, string name, string label, Action onClick)
        {
            Button button = Comp<Button>(name, panel);
            button.onClick.AddListener(() => onClick());
            Set(unlock, label, Comp<TextMeshProUGUI>(label, button.gameObject));
            return button;
        }
    }
}

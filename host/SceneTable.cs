// The scene table, in place of the scene files: each scene's objects, names, tags, components and set values.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Sets DataDir to assets/Data, then registers AppStart, SplashScreen and the menu, main,
        /// game and page groups in that order. Session's constructor calls this before loading
        /// AppStart.
        /// </summary>
        public static void Register(string assets)
        {
            DataDir = System.IO.Path.Combine(assets, "Data");
            Scene("AppStart", AppStart);
            Scene("SplashScreen", SplashScreen);
            MenusScenes();
            MainScenes();
            GameScenes();
            PagesScenes();
        }

        /// <summary>
        /// Makes a Button named name under parent, with a Text child named Text that shows label,
        /// or "" when label is null. onClick is wrapped in a lambda for the button's onClick; a
        /// null onClick adds no listener.
        /// </summary>
        public static Button Btn(GameObject parent, string name, Action onClick, string label = null)
        {
            Button button = Comp<Button>(name, parent);
            // Every button built here has a Text child, so GetComponentInChildren<Text> on it
            // finds one, and the click command can match the label.
            Comp<Text>("Text", button.gameObject).text = label ?? "";
            if (onClick != null) button.onClick.AddListener(() => onClick());
            return button;
        }

        static void AppStart()
        {
            // AppStart, the first scene Session loads, has only a camera and the start controller.
            Obj("Main Camera", null, "MainCamera", typeof(Camera));
            Obj("AppStartController", typeof(AppStartController));
        }

        // The persistent objects: the app controller and every manager the pages use, kept across scenes.
        static void SplashScreen()
        {
            // The object's tag is mAppController, which differs from its name m_AppController. The
            // component types after the tag go on this one object.
            GameObject app = Obj("m_AppController", null, "mAppController", typeof(m_AppController), typeof(Dontdestroyonload));
            var controller = app.GetComponent<m_AppController>();
            // The flags are public fields set directly: the release version is off, while real
            // shop transactions, game services, release advertising, the checkpoint canvas and the
            // first-run tutorial are on.
            controller.isReleaseVersion = false;
            controller.MakeRealShopTransactions = true;
            controller.AreGameServicesEnabled = true;
            controller.CANSetAdvertisingForRelease = true;
            controller.ShowCheckPointCanvas = true;
            controller.ShowTutorialAtFirstRun = true;
            // AutoSetDefaultOrientation is set by name through Set rather than assigned like the
            // flags above.
            Set(controller, "AutoSetDefaultOrientation", true);

            // Each manager is a child of the app controller's object, one component per child,
            // named after its type.
            Child(app, "MyDataManager", typeof(MyDataManager));
            Child(app, "MyLocalizedStrings", typeof(MyLocalizedStrings));
            Child(app, "AppSettingsGeneralManager", typeof(AppSettingsGeneralManager));
            Child(app, "mSoundsManager", typeof(mSoundsManager));
            Child(app, "HapticSystemInternalManager", typeof(HapticSystemInternalManager));
            Child(app, "AssetBundlesManager", typeof(AssetBundlesManager));
            Child(app, "mPlanetsList", typeof(mPlanetsList));
            Child(app, "mAvatarsList", typeof(mAvatarsList));
            Child(app, "ArcadeLockedContentsManager", typeof(ArcadeLockedContentsManager));
            Child(app, "ArcadeScoreManager", typeof(ArcadeScoreManager));
            Child(app, "AsteringsScoreManagerInterface", typeof(AsteringsScoreManagerInterface));
            Child(app, "AchievementsManager", typeof(AchievementsManager));
            Child(app, "NewContentsAvailableGeneralManager", typeof(NewContentsAvailableGeneralManager));
            Child(app, "GiftsManager", typeof(GiftsManager));
            Child(app, "PlayerRankingSystemManager", typeof(PlayerRankingSystemManager));
            Child(app, "CrossPlatformNativesManager", typeof(CrossPlatformNativesManager));
            Child(app, "RemoteCommunicationsManager", typeof(RemoteCommunicationsManager));
            Child(app, "LocalNotificationsManager", typeof(LocalNotificationsManager));
            Child(app, "InternalAnalyticsManager", typeof(InternalAnalyticsManager));
            // The advertising manager shares its object with its adapter and provider components.
            Child(app, "AdvertisingManager", typeof(AdvertisingManager), typeof(MoPub_ADV_Adapter), typeof(UnityVideoAds_ADV_Provider), typeof(FBAudienceNetwork_ADV_Provider));
            Child(app, "DeviceAdaptationSystemManager", typeof(DeviceAdaptationSystemManager));
            Child(app, "m_SceneManager", typeof(m_SceneManager));
            // The loader has its own Canvas and CanvasGroup together with its animator.
            Child(app, "CanvasLoader", typeof(Canvas), typeof(CanvasGroup), typeof(mLoaderAnimator));

            // The general menu lies over the bottom menu: while it is open, its buttons are the ones reached.
            GameObject general = Child(app, "GeneralMenu", typeof(GeneralMenuManager));
            var generalMenu = general.GetComponent<GeneralMenuManager>();
            // The general menu's canvas is a child object; its buttons are children of that
            // canvas.
            Canvas generalCanvas = Comp<Canvas>("GeneralCanvas", general);
            Set(generalMenu, "GeneralCanvas", generalCanvas);
            // Of the general menu's buttons, only MeowButton is stored on the manager. The rest
            // are reached only through their listeners.
            Set(generalMenu, "MeowButton", Btn(generalCanvas.gameObject, "MeowButton", generalMenu.BTN_Meow));
            Btn(generalCanvas.gameObject, "BTN_Share", generalMenu.BTN_Share);
            Btn(generalCanvas.gameObject, "BTN_Rate", generalMenu.BTN_Rate);
            Btn(generalCanvas.gameObject, "BTN_Achievements", generalMenu.BTN_Achievements);
            Btn(generalCanvas.gameObject, "BTN_Leaderboards", generalMenu.BTN_Leaderboards);
            Btn(generalCanvas.gameObject, "BTN_Settings", generalMenu.BTN_Settings);
            Btn(generalCanvas.gameObject, "Close_BTN", generalMenu.Close_BTN);

            GameObject bottom = Child(app, "BottomMenu", typeof(BottomMenuManager));
            var menu = bottom.GetComponent<BottomMenuManager>();
            // Shop and Leaderboards both go through BTN_MainMenu, with the state names
            // ShopPageState and LeaderboardsPageState. Social and Settings call their own
            // controller methods.
            Set(menu, "BTN_Shop", Btn(bottom, "BTN_Shop", () => controller.BTN_MainMenu("ShopPageState")));
            Set(menu, "BTN_Leaderboards", Btn(bottom, "BTN_Leaderboards", () => controller.BTN_MainMenu("LeaderboardsPageState")));
            Set(menu, "BTN_Social", Btn(bottom, "BTN_Social", controller.BTN_OpenGeneralMenu));
            Set(menu, "BTN_Settings", Btn(bottom, "BTN_Settings", controller.OpenSettingsScene));

            GameObject window = Child(app, "MessageWindow", typeof(MessageWindow), typeof(Animator), typeof(CanvasGroup));
            // The message window's button prefab is built directly rather than through Btn, so its
            // Text child is added by hand.
            GameObject buttonPrefab = Prefab("messageWindow_BTN", typeof(Button));
            Child(buttonPrefab, "Text", typeof(Text));
            Set(window.GetComponent<MessageWindow>(), "messageWindow_BTN", buttonPrefab);

            // The unlock window hangs under its own UnlockWithGemsManager child; UnlockWindow
            // fills in its canvas and fields.
            UnlockWindow(Child(app, "UnlockWithGemsManager", typeof(UnlockWithGemsManager)));
            // AppStatesManager is added after every child exists, and Data runs last.
            app.AddComponent<AppStatesManager>();
            Data(app);
        }
    }
}

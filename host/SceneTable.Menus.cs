// The scenes LanguageSelect, TutorialScene, AppSettings.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Registers the three menu scenes by name. Register calls this first among the scene
        /// groups.
        /// </summary>
        static void MenusScenes()
        {
            Scene("LanguageSelect", LanguageSelect);
            Scene("TutorialScene", TutorialScene);
            Scene("AppSettings", AppSettings);
        }

        // One button per language; each LanguageSelectButton wires its own click to BTN_SelectLanguage(buttonAction).
        static void LanguageSelect()
        {
            GameObject canvas = Obj("Canvas", typeof(Canvas));
            var controller = Comp<LanguageSelectController>("LanguageSelectController", canvas);
            // Each code yields three names: the object BTN_Language + code, the key label + code
            // and the action Language + code. For IT these are BTN_LanguageIT, labelIT and
            // LanguageIT.
            foreach (string lang in new[] { "IT", "EN", "DE", "SP", "FR", "NOR" })
            {
                // Passing null makes Btn add no listener. Btn still gives the button an empty Text
                // child, which buttonText then points at.
                Button button = Btn(canvas, "BTN_Language" + lang, null);
                var item = button.gameObject.AddComponent<LanguageSelectButton>();
                Set(item, "mButton", button);
                Set(item, "buttonText", button.GetComponentInChildren<Text>());
                Set(item, "LocalizedString", "label" + lang);
                item.buttonAction = "Language" + lang;
            }
            // The back button calls the scene controller directly, without a LanguageSelectButton.
            Btn(canvas, "BTN_Back", controller.GoBackBTN);
        }

        // Slides 0..2; the last one holds the show-tutorial and difficulty toggles and the play button (SlideNext on the last slide completes).
        static void TutorialScene()
        {
            GameObject canvas = Obj("Canvas", typeof(Canvas));
            var slider = Comp<mCanvasSlider>("mCanvasSlider", canvas);
            var slides = new System.Collections.Generic.List<mCanvasSlide>();
            // After the loop, panel holds the last slide's panel, SlidePanel_2. The toggles, the
            // settings note and BTN_Play below all go there.
            GameObject panel = null;
            for (int i = 0; i < 3; i++)
            {
                var slide = Comp<mCanvasSlide>("Slide_" + i, canvas);
                // slideNumber equals the slide's index in SlideList: 0, 1 and 2.
                slide.slideNumber = i;
                panel = Child(slide.gameObject, "SlidePanel_" + i, typeof(Image));
                Set(slide, "slidePanel", panel);
                slides.Add(slide);
            }
            Set(slider, "SlideList", slides);
            // Next and Prev each call the slider through a lambda. For skip, the button's
            // GameObject is stored rather than the Button.
            Set(slider, "nextButton", Btn(canvas, "BTN_Next", () => slider.SlideNext()));
            Set(slider, "prevButton", Btn(canvas, "BTN_Prev", () => slider.SlidePrev()));
            Set(slider, "skipButton", Btn(canvas, "BTN_Skip", slider.TutorialSkip).gameObject);
            // MenuToggle returns the toggle and passes back its Label text through out, so one
            // call fills two slider fields.
            Toggle show = MenuToggle(panel, "ShowTutorialToggle", slider.ShowTutorialToggle, out Text showLabel);
            Set(slider, "showTutorialToggle", show);
            Set(slider, "showTutorialToggleLabel", showLabel);
            Toggle easy = MenuToggle(panel, "DifficultyToggle", slider.SetDifficultyToggle, out Text easyLabel);
            Set(slider, "DifficultyToggle", easy);
            Set(slider, "DifficultyToggleLabel", easyLabel);
            Set(slider, "CanChangeThisSettingsLaterLabel", Comp<Text>("CanChangeThisSettingsLaterLabel", panel));
            // BTN_Play runs the same SlideNext as the Next button. It is placed on the last panel
            // and is not stored on the slider.
            Btn(panel, "BTN_Play", () => slider.SlideNext());
        }

        /// <summary>
        /// The toggle's new bool is dropped, so onChange runs with no argument on every change,
        /// both on and off.
        /// </summary>
        static Toggle MenuToggle(GameObject parent, string name, Action onChange, out Text label)
        {
            Toggle toggle = Comp<Toggle>(name, parent);
            label = Comp<Text>("Label", toggle.gameObject);
            toggle.onValueChanged.AddListener(_ => onChange());
            return toggle;
        }

        // Each setting a row of buttons: the controller colours the chosen one.
        static void AppSettings()
        {
            // The canvas adapter is pointed at the canvas on its own object.
            GameObject canvas = Obj("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(mDA_CanvasAdaptive));
            canvas.GetComponent<mDA_CanvasAdaptive>().CanvasToModify = canvas.GetComponent<Canvas>();
            // The top bar's safe-area component adjusts the top bar itself, with AdjustHeight
            // turned on.
            GameObject top = Child(canvas, "TopBar", typeof(mDA_TopSafeAreaAdative));
            Set(top.GetComponent<mDA_TopSafeAreaAdative>(), "ObjectToAdjust", top);
            Set(top.GetComponent<mDA_TopSafeAreaAdative>(), "AdjustHeight", true);
            var c = Comp<SettingsSceneController>("SettingsSceneController", canvas);
            // SelectedColor is full red, 0.78 green and no blue; unselected buttons are white.
            Set(c, "SelectedColor", new Color(1f, 0.78f, 0f));
            Set(c, "UnselectedColor", Color.white);
            Btn(top, "BTN_Back", c.GoBackBTN);
            Btn(top, "BTN_Home", c.GoHomeBTN);
            Button language = Btn(canvas, "BTN_Language", c.ChangeLanguageBTN);
            // currentLanguageLabel is the empty Text child that Btn created under the language
            // button.
            Set(c, "currentLanguageLabel", language.GetComponentInChildren<Text>());

            // Each option's object name is also the controller field that stores its button. For
            // example, QualitySettingsBTN_High fills that field and calls
            // ChangeQualitySetting_BTN(0).
            SettingsOption(c, canvas, "QualitySettingsBTN_High", "HIGH", () => c.ChangeQualitySetting_BTN(0));
            SettingsOption(c, canvas, "QualitySettingsBTN_BatterySave", "BATTERY SAVE", () => c.ChangeQualitySetting_BTN(1));
            SettingsOption(c, canvas, "QualitySettingsBTN_Low", "LOW", () => c.ChangeQualitySetting_BTN(2));
            // In this row, index 0 is labelled HARD and index 2 EASY.
            SettingsOption(c, canvas, "DifficultyBTN_0", "HARD", () => c.ChangeDifficultySetting_BTN(0));
            SettingsOption(c, canvas, "DifficultyBTN_1", "MEDIUM", () => c.ChangeDifficultySetting_BTN(1));
            SettingsOption(c, canvas, "DifficultyBTN_2", "EASY", () => c.ChangeDifficultySetting_BTN(2));
            SettingsOption(c, canvas, "OrientationPortrait_BTN", "PORTRAIT", () => c.ChangeOrientation_BTN("Portrait"));
            SettingsOption(c, canvas, "OrientationLandscape_BTN", "LANDSCAPE", () => c.ChangeOrientation_BTN("Landscape"));
            SettingsOption(c, canvas, "OrientationAuto_BTN", "AUTO", () => c.ChangeOrientation_BTN("Auto"));
            // The nested loops make eight buttons, MusicON_BTN, MusicOFF_BTN through
            // TutorialOFF_BTN, each labelled ON or OFF.
            foreach (string name in new[] { "Music", "SFX", "Haptic", "Tutorial" })
                foreach (string state in new[] { "ON", "OFF" })
                {
                    // Each lambda captures value for its own pass, so MusicOFF_BTN calls
                    // MusicToggle_BTN("OFF").
                    string value = state;
                    // Any name other than Music, SFX or Haptic falls to ShowTutorialToggle_BTN,
                    // which here means only Tutorial. The cast on the last branch gives the
                    // conditional chain the type Action.
                    Action toggle = name == "Music" ? () => c.MusicToggle_BTN(value)
                        : name == "SFX" ? () => c.SFXToggle_BTN(value)
                        : name == "Haptic" ? () => c.HapticFeedbackToggle_BTN(value)
                        : (Action)(() => c.ShowTutorialToggle_BTN(value));
                    SettingsOption(c, canvas, name + state + "_BTN", state, toggle);
                }
        }

        /// <summary>
        /// Btn leaves the button's Text empty. The display text goes to the SettingsSceneButton's
        /// static_btn_text instead, and the Image is added after the Button.
        /// </summary>
        static void SettingsOption(SettingsSceneController controller, GameObject parent, string name, string label, Action onClick)
        {
            Button button = Btn(parent, name, onClick);
            button.gameObject.AddComponent<Image>();
            var item = button.gameObject.AddComponent<SettingsSceneButton>();
            Set(item, "mButton", button);
            Set(item, "buttonText", button.GetComponentInChildren<Text>());
            Set(item, "static_btn_text", label);
            // name doubles as the controller field that keeps this button.
            Set(controller, name, button);
        }
    }
}

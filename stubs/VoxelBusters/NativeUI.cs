// Stand-in for VoxelBusters Native Plugins UI (VoxelBusters.NativePlugins.UI): a native alert dialog is printed and stays open until the host answers it.
using System;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins.UI
{
    public class NativeUI
    {
        static string[] openButtons;
        static Action<string> openCallback;

        public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, Action<string> onCompletion)
        {
            openButtons = buttons ?? new string[0];
            openCallback = onCompletion;
            EngineHost.Log("ALERT " + title + ": " + message + " [" + string.Join(", ", openButtons) + "]");
        }

        public void SetPopoverPointAtLastTouchPosition() { }

        // For the host: presses the open alert's button of that label; false if no alert is open or it has no such button.
        public bool Answer(string label)
        {
            if (openButtons == null) return false;
            string button = openButtons.FirstOrDefault(b => b == label)
                            ?? openButtons.FirstOrDefault(b => string.Equals(b, label, StringComparison.OrdinalIgnoreCase));
            if (button == null) return false;
            var callback = openCallback;
            openButtons = null;
            openCallback = null;
            callback?.Invoke(button);
            return true;
        }
    }
}

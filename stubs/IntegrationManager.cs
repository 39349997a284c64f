// Stand-in for the integration SDK (banners, panels, analytics, in-app purchase) and its more-games
// panel: each call is logged with its argument, and a purchase is answered unpaid. Only a test's own
// call may set AnswerPaid.
using System;
using UnityEngine;

namespace Zalrotro
{
    public class IntegrationManager
    {
        public static IntegrationManager Instance { get; } = new IntegrationManager();

        public event Action<bool, string> OnItemPurchased;
        public bool AnswerPaid;

        static void log(string call, string argument = "") => Debug.Log("IntegrationManager." + call + "(" + argument + ")");

        public void ShowBanner() => log("ShowBanner");
        public void HideBanner() => log("HideBanner");
        public void SettingsGamePanel() => log("SettingsGamePanel");
        public void ExitGamePanel() => log("ExitGamePanel");
        public void EveryLoadingScreen() => log("EveryLoadingScreen");
        public void GamePausePanel() => log("GamePausePanel");
        public void ReplayButton() => log("ReplayButton");
        public void HomeButton() => log("HomeButton");
        public void GameCompletePanel() => log("GameCompletePanel");
        public void GameFailPanel() => log("GameFailPanel");
        public void UpdateAnalytics(string evt) => log("UpdateAnalytics", evt);

        public void Purchase_NonConsumable(string id)
        {
            log("Purchase_NonConsumable", id);
            OnItemPurchased?.Invoke(AnswerPaid, id);
        }
    }

    /// <summary>The more-games panel on the menu's moreGames object: a close button hides the
    /// object and enables again the menu behaviour that the scene gives it.</summary>
    public class MoreGamesPanel : MonoBehaviour
    {
        public Behaviour menu;
        public Texture2D panel;
        public Rect panelR;
        public GUIStyle close_btn;
        public Rect close_btnR;

        void OnGUI()
        {
            GUI.DrawTexture(panelR, panel);
            if (GUI.Button(close_btnR, string.Empty, close_btn))
            {
                gameObject.SetActive(false);
                menu.enabled = true;
            }
        }
    }
}

// Stands in for MBS's pagination bar: a page count, the selected page, and back/continue buttons
// whose clicks (or a tab's SelectPage message) call the game's handlers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MBS
{
    public class mbsPagination : MonoBehaviour
    {
        public GameObject back_button;
        public GameObject continue_button;

        public Action<int> onClickedPage;
        public Action onClickedBack;
        public Action onClickedContinue;

        [NonSerialized] int page_count;
        public int CurrentPage { get; private set; }

        public bool show_back_button { set { if (back_button != null) back_button.SetActive(value); } }

        public bool show_continue_button { set { if (continue_button != null) continue_button.SetActive(value); } }

        // The plug-in's prefab gives its back and continue buttons these clicks.
        void Awake()
        {
            Clicks(back_button, OnBackClicked);
            Clicks(continue_button, OnContinueClicked);
        }

        static void Clicks(GameObject button, UnityEngine.Events.UnityAction call)
        {
            if (button != null) (button.GetComponent<Button>() ?? button.AddComponent<Button>()).onClick.AddListener(call);
        }

        public void __createTabs(int count) { page_count = Math.Max(0, count); }

        // Selects a page (kept within the tabs made) and tells the game.
        public void OnPageSelected(int page)
        {
            CurrentPage = Math.Max(0, Math.Min(page, page_count - 1));
            onClickedPage?.Invoke(CurrentPage);
        }

        // Sent upwards by a tab (PaginationPage) and called by the buttons.
        public void SelectPage(int page) { OnPageSelected(page); }
        public void OnBackClicked() { onClickedBack?.Invoke(); }
        public void OnContinueClicked() { onClickedContinue?.Invoke(); }
    }
}

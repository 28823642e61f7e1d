// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): a paged horizontal scroller; pages are the children of its ScrollRect's content (or of its own transform).
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public class SelectionPageChangedEvent : UnityEvent<int> { }

        public int StartingScreen;
        public bool RestartOnEnable;
        public int _currentPage;
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        public int CurrentPage => _currentPage;

        int PageCount
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                Transform pages = scroll != null && scroll.content != null ? scroll.content : transform;
                return pages.childCount;
            }
        }

        void Awake() => _currentPage = StartingScreen;

        void OnEnable()
        {
            if (RestartOnEnable) GoToScreen(StartingScreen);
        }

        public void GoToScreen(int screenIndex)
        {
            // Nothing scrolls here: the page index changes and the event fires at once, where the
            // real control moves its content to the page.
            if (screenIndex < 0 || screenIndex >= PageCount) return;
            _currentPage = screenIndex;
            OnSelectionPageChangedEvent.Invoke(_currentPage);
        }

        public void NextScreen()
        {
            if (_currentPage < PageCount - 1) GoToScreen(_currentPage + 1);
        }

        public void PreviousScreen()
        {
            if (_currentPage > 0) GoToScreen(_currentPage - 1);
        }
    }
}

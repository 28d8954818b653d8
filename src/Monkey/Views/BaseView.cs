/*
 * MonoBehaviour that switches between fragments registered by ID and shows one at a time. Awake
 * collects fragments from Initialize, closes them all and displays the default. Update either
 * switches to a newly assigned currentStatus or calls UIUpdate on the shown fragment each frame,
 * and Display closes the previous fragment before showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Monkey.Views
{
    public abstract class BaseView : MonoBehaviour
    {
        protected Dictionary<int, IFragment> Views = new Dictionary<int, IFragment>();

        protected int currentStatus;
        private int mLastStatus;

        protected abstract int Initialize(Dictionary<int, IFragment> views);

        protected virtual void Awake()
        {
            Dictionary<int, IFragment> dic = new Dictionary<int, IFragment>();
            int defaultView = Initialize(dic);
            foreach (var item in dic)
            {
                // A key already present in Views is rejected with a warning, and the first
                // fragment under it is kept.
                RegistFragment(item.Key, item.Value);
            }

            foreach (var item in Views.Values)
            {
                item.Close();
            }

            // An unregistered non-negative default falls back to the first key Views enumerates,
            // or to -1 when none are registered; a negative default shows nothing.
            if (defaultView >= 0 && !Views.ContainsKey(defaultView))
            {
                bool found = false;
                foreach (var item in Views.Keys)
                {
                    defaultView = item;
                    found = true;
                    break;
                }
                if (!found)
                {
                    defaultView = -1;
                }
            }

            // Both trackers start equal, so the first Update does not run Display again.
            currentStatus = mLastStatus = defaultView;
            if (defaultView >= 0 && Views.Count > 0)
            {
                Views[currentStatus].Display();
            }
        }

        protected bool RegistFragment(int key, IFragment view)
        {
            if (Views.ContainsKey(key))
            {
                Debug.LogWarningFormat("{0}注入{1}失败，因为包含了相同ID", view.GetType().Name, GetType().Name);
                return false;
            }

            Views.Add(key, view);
            return true;
        }

        protected bool RemoveFragment(int key)
        {
            if (!Views.ContainsKey(key))
            {
                Debug.LogWarningFormat("从{1}中删除Key:{0}失败，因为包含了相同ID", key, GetType().Name);
                return false;
            }
            Views.Remove(key);
            return true;
        }

        protected virtual void Update()
        {
            if (currentStatus >= 0)
            {
                // Subclasses switch fragments by assigning currentStatus. An unregistered ID makes
                // Display log an error on every frame until the value changes.
                if (currentStatus != mLastStatus)
                {
                    Display(currentStatus);
                }
                else
                {
                    Views[currentStatus].UIUpdate();
                }
            }
        }

        public void Display(int view)
        {
            if (!Views.ContainsKey(view))
            {
                Debug.LogError("No Matched View id: " + view + " in " + GetType().FullName);
                return;
            }

            // Displaying the current view again skips Close and just calls Display once more.
            if (mLastStatus != view && mLastStatus >= 0)
            {
                Views[mLastStatus].Close();
            }

            mLastStatus = view;
            currentStatus = view;
            Views[view].Display();
        }
    }
}

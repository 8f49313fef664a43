using System.Collections.Generic;

namespace ScreenSearch.Helpers
{
    /// <summary>
    /// Tracks which named buttons are mid-click so a repeat tap is ignored until ClickDone is
    /// called.
    /// </summary>
    public class ClickRegulator
    {
        /// <summary>
        /// The dictionary itself is not synchronized; only each flag is atomic.
        /// </summary>
        public Dictionary<string, ThreadSafeBool> ClickStatus = new Dictionary<string, ThreadSafeBool>();
        readonly ThreadSafeBool _preventOtherClicks = new ThreadSafeBool(false);

        /// <summary>
        /// Returns true when the click should be ignored, false when the caller may proceed.
        /// </summary>
        public bool SetClicked(string name, bool preventOtherClicks = false)
        {
            if (_preventOtherClicks.Get()) return true; //Another click has been deemed not simultaneous so prevent all other clicks
            if (ClickStatus.ContainsKey(name))
            {
                if (ClickStatus[name].Get())
                    return true;  //button already clicked
                ClickStatus[name].Set(true);
                if (preventOtherClicks)
                    _preventOtherClicks.Set(true); //prevent other clicks from being processed
                return false; //Not clicked so return false
            }
            ClickStatus.Add(name, new ThreadSafeBool(true)); //Add the button as clicked
            if (preventOtherClicks)
                _preventOtherClicks.Set(true); //prevent other clicks from being processed
            return false;
        }

        /// <summary>
        /// Unknown names are ignored; any ClickDone also lifts the global block, even from a button
        /// that did not set it.
        /// </summary>
        public void ClickDone(string name)
        {
            if (!ClickStatus.ContainsKey(name)) return;
            ClickStatus[name].Set(false);
            _preventOtherClicks.Set(false); //Allow other clicks
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using BRAROTIA.Common;
using Screen = BRAROTIA.BraveNor.Screen;
using WinScreen = System.Windows.Forms.Screen;

namespace BRAROTIA.BraveNor
{
    public class ScreenCollection : Dictionary<string, BraveNor.Screen>, IParentSupport
    {
        public ScreenCollection(BRAROTIASession session)
        {
            Parent = session;
        }

        public void StartView(string viewName)
        {
            if (ContainsKey(viewName))
            {
                var screen = this[viewName];
                screen.Start();
            }
        }

        public void StopView(string viewName)
        {
            if (ContainsKey(viewName))
            {
                var screen = this[viewName];
                screen.Stop();
            }
        }

        public void Clear()
        {
            foreach (var value in Values)
                value.Dispose();
            base.Clear();
        }

        public new void Remove(string viewName)
        {
            if (ContainsKey(viewName))
            {
                var screen = this[viewName];
                screen.Dispose();
                base.Remove(viewName);
            }
        }

        public Screen Add(string viewName, WinScreen screen) 
        {
            var newScreen = new Screen(viewName, screen, this);
            base.Add(viewName, newScreen);
            return newScreen;
        }

        public object Parent { get; set; }

        public string ActiveScreen
        {
            get
            {
                foreach (Screen screen in Values)
                {
                    if (screen.Active) return screen.ScreenName;
                }
                return null;
            }
            set
            {
                foreach (Screen screen in Values)
                {
                    if (screen.ScreenName == value)
                        screen.Active = true;
                    else
                        screen.Active = false;
                }
            }
        }

        public void Dispose()
        {
            var screens = Values.ToList();
            for (int i = 0; i < screens.Count; i++)
                screens[i].Dispose();
        }
    }
}

/*
 * Drives the four address combo boxes (magazine, page, subpage, instance) and the Back and Next
 * buttons. Each box lists only the keys the binder holds under the tiers above it. Setting a tier
 * through its property cascades downward: each lower list is rebuilt from the binder and set to
 * its first entry, until Instance sends the chosen page to the viewer. Events are detached for the
 * whole cascade and reattached only at the Instance step, so refilling the lists never fires the
 * UI handlers. Reset or GoTo must run before stepping, because Selected and the key lists start
 * empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace TeletextMeddler
{
    public class TTAddressBar
    {
        private readonly TTViewer Viewer;
        private readonly TTStatusBar StatusBar;
        /// <summary>
        /// Current address, which is also passed to the binder to fetch the page to view.
        /// </summary>
        private TTMPSI Selected;
        private TTBinder bMain;
        private TTKeys Keys;

        public TTAddressBar(TTViewer tvIn, TTStatusBar sbIn, TTBinder tbIn)
        {
            Viewer = tvIn;
            StatusBar = sbIn;
            bMain = tbIn;
            Keys = new TTKeys();
        }

        /// <summary>
        /// Key lists for each tier, kept in the same order as the combo box items so that a
        /// selected index maps straight to a key.
        /// </summary>
        internal class TTKeys
        {
            public IList<byte> Mag;
            public IList<byte> Page;
            public IList<ushort> SubPage;
            public IList<TTPage> Instance;
        }

        private List<string> InstanceLabels(IList<TTPage> lpIn)
        {
            List<string> l = new List<string>();
            // Labels are 1-based with four digits, so three instances give "0001", "0002" and
            // "0003", while the selected index still starts at 0.
            for (var i = 1; i < lpIn.Count + 1; i++) { l.Add(i.ToString("D4")); }
            return l;
        }

        internal void EventsOn()
        {
            TTUI.ABMag.SelectedIndexChanged += TTUI.ABMagSIC;
            TTUI.ABPage.SelectedIndexChanged += TTUI.ABPageSIC;
            TTUI.ABSPage.SelectedIndexChanged += TTUI.ABSPageSIC;
            TTUI.ABInst.SelectedIndexChanged += TTUI.ABInstSIC;
        }

        internal void EventsOff()
        {
            TTUI.ABMag.SelectedIndexChanged -= TTUI.ABMagSIC;
            TTUI.ABPage.SelectedIndexChanged -= TTUI.ABPageSIC;
            TTUI.ABSPage.SelectedIndexChanged -= TTUI.ABSPageSIC;
            TTUI.ABInst.SelectedIndexChanged -= TTUI.ABInstSIC;
        }

        public void Reset()
        {
            Selected = new TTMPSI();
            EventsOff();
            KMag(); //Refresh and reset the three address comboboxes.
            // Index 0 cascades through Page, SubPage and Instance down to the first page the
            // binder holds.
            Mag = 0; //Trigger setting first address and rest of bar.
        }

        private void PMag(int index)
        {
            // index is a combo position, turned here into the key at that position before the next
            // tier is refilled.
            Selected.Mag = Keys.Mag[index];
            KPage();
        }

        private void PPage(int index)
        {
            Selected.Page = Keys.Page[index];
            KSubPage();
        }

        private void PSubPage(int index)
        {
            Selected.SubPage = Keys.SubPage[index];
            KInstance();
        }

        //These Key methods ensure that only subpages present for current mag/page instance
        //and pages present within the current mag instance appear as options in the address bar.
        private void KMag()
        {
            Keys.Mag = bMain.Keys();
            TTUI.ABMag.ComboBox.DataSource = Keys.Mag.ToList();
        }

        private void KPage()
        {
            Keys.Page = bMain.Keys(Selected.Mag);
            TTUI.ABPage.ComboBox.DataSource = Keys.Page.Select(s => s.ToString("X2")).ToList();
        }

        private void KSubPage()
        {
            Keys.SubPage = bMain.Keys(Selected.Mag, Selected.Page);
            TTUI.ABSPage.ComboBox.DataSource = Keys.SubPage.Select(s => s.ToString("X4")).ToList();
        }

        private void KInstance()
        {
            Keys.Instance = bMain.Keys(Selected.Mag, Selected.Page, Selected.SubPage);
            TTUI.ABInst.ComboBox.DataSource = InstanceLabels(Keys.Instance);
        }

        //Methods used within GoTo to reset the text address bar controls to the fields of a new TTMPSI.
        private void VMag(byte mIn)
        {
            KMag();
            // Selection is by value, so the item must match the refilled list: the magazine as a
            // byte, and page and subpage as the same hex strings that KPage and KSubPage produce.
            TTUI.ABMag.SelectedItem = mIn;
        }

        private void VPage(string pIn)
        {
            KPage();
            TTUI.ABPage.SelectedItem = pIn;
        }

        private void VSubPage(string sIn)
        {
            KSubPage();
            TTUI.ABSPage.SelectedItem = sIn;
        }

        public int Mag //Methods used by reset and GoTo to update controls.
        {
            set
            {
                EventsOff(); //Comboboxes are turned off whilst they are reset to prevent multiple triggering.
                PMag(value); //Reset controls as necessary.
                Page = 0; //We want to trigger setting the entire address bar so tell the next tier combobox to trigger a change.
            }
        }

        public int Page
        {
            set
            {
                EventsOff();
                PPage(value);
                // Same pattern as Mag one tier down; each setter restarts every tier below it at
                // index 0.
                SubPage = 0;
            }
        }

        public int SubPage
        {
            set
            {
                EventsOff();
                PSubPage(value);
                Instance = 0;
            }
        }

        public int Instance
        {
            set
            {
                EventsOff();
                Selected.Instance = value;
                // The buttons depend only on the magazine, page and subpage positions, not on the
                // instance, because Back and Next step whole subpages.
                TTUI.ABBack.Enabled = !FirstPage;
                TTUI.ABNext.Enabled = !LastPage;
                // Events come back on before the viewer update, ending the cascade that the higher
                // setters began with them off.
                EventsOn();
                Viewer.Page = bMain.Page(Selected);
            }
        }

        /// <summary>
        /// Stepping back into an earlier magazine or page lands on its last page and last subpage,
        /// and SubPage then selects instance 0. For example, from the first page of magazine index
        /// 2, RewindMag(1) shows the final subpage of magazine index 1.
        /// </summary>
        private void RewindMag(int index)
        {
            TTUI.ABMag.SelectedIndex = index;
            PMag(index);
            RewindPage(Keys.Page.Count - 1);
        }

        private void RewindPage(int index)
        {
            TTUI.ABPage.SelectedIndex = index;
            PPage(index);
            RewindSubPage(Keys.SubPage.Count - 1);
        }

        private void RewindSubPage(int index)
        {
            // The combo index is set by hand because events are off; the setter then refreshes the
            // instances and the viewer.
            TTUI.ABSPage.SelectedIndex = index;
            SubPage = index;
        }

        public void GoTo(TTMPSI adrIn, bool bLast)
        {
            EventsOff();
            // Selected is null after Clear, so it is rebuilt here.
            if (Selected == null) { Selected = new TTMPSI(); }
            Selected.Mag = adrIn.Mag;
            Selected.Page = adrIn.Page;
            Selected.SubPage = adrIn.SubPage;
            VMag(Selected.Mag);
            VPage(Selected.Page.ToString("X2"));
            VSubPage(Selected.SubPage.ToString("X4"));
            KInstance();
            // With bLast, the last entry of the freshly filled instance list is chosen; for
            // example, 4 instances give index 3.
            Instance = bLast ? TTUI.ABInst.Items.Count - 1 : adrIn.Instance; //Use last instance or instance of passed address as applicable.
            // The Instance setter stores the number but does not move the combo, so the combo is
            // selected here.
            TTUI.ABInst.SelectedIndex = Selected.Instance;
        }

        public void GoToLast(TTMPS adrIn)
        {
            TTMPSI a = new TTMPSI() { Mag = adrIn.Mag, Page = adrIn.Page, SubPage = adrIn.SubPage, Instance = 0 };
            GoTo(a, true);
        }

        //Methods used to handle Back/Forward button availability.
        private bool First => FirstPage && TTUI.ABInst.SelectedIndex == 0;

        /// <summary>
        /// True only when all three upper lists are at index 0; First also requires instance 0 and
        /// is used by Delete.
        /// </summary>
        private bool FirstPage => TTUI.ABMag.SelectedIndex == 0 &&
                                  TTUI.ABPage.SelectedIndex == 0 &&
                                  TTUI.ABSPage.SelectedIndex == 0;

        private bool LastPage => TTUI.ABMag.SelectedIndex == Keys.Mag.Count - 1 &&
                                 TTUI.ABPage.SelectedIndex == Keys.Page.Count - 1 &&
                                 TTUI.ABSPage.SelectedIndex == Keys.SubPage.Count - 1;

        //Methods used to handle the Back/Forward buttons.
        public void Back()
        {
            EventsOff();
            // The lowest tier is tried first, so Back moves one subpage back where it can and
            // crosses into an earlier page or magazine only at the start of a tier.
            if (TTUI.ABSPage.SelectedIndex > 0) //If we can rewind within a subpage...
            {
                RewindSubPage(TTUI.ABSPage.SelectedIndex - 1);
            }
            else if (TTUI.ABPage.SelectedIndex > 0) //If we can rewind within a page...
            {
                RewindPage(TTUI.ABPage.SelectedIndex - 1);
            }
            else if (TTUI.ABMag.SelectedIndex > 0) //If we can rewind within a magazine...
            {
                RewindMag(TTUI.ABMag.SelectedIndex - 1);
            }
            else //We're at the back, should be likely impossible for this to trigger but re-enable controls anyway.
            {
                EventsOn();
            }
        }

        public void Next()
        {
            EventsOff();
            // Next advances the lowest tier that has room; the setter then resets every lower tier
            // to its first entry, so moving to the next magazine shows its first page and subpage.
            if (TTUI.ABSPage.SelectedIndex < TTUI.ABSPage.Items.Count - 1)
            {
                TTUI.ABSPage.SelectedIndex++;
                SubPage = TTUI.ABSPage.SelectedIndex;
            }
            else if (TTUI.ABPage.SelectedIndex < TTUI.ABPage.Items.Count - 1)
            {
                TTUI.ABPage.SelectedIndex++;
                Page = TTUI.ABPage.SelectedIndex;
            }
            else if (TTUI.ABMag.SelectedIndex < TTUI.ABMag.Items.Count - 1)
            {
                TTUI.ABMag.SelectedIndex++;
                Mag = TTUI.ABMag.SelectedIndex;
            }
            else //We're at the end, should be likely impossible for this to trigger but re-enable controls anyway.
            {
                EventsOn();
            }
        }

        public void Delete()
        {
            // With one page or fewer nothing is deleted, so this method never empties the binder.
            if (bMain.Count <= 1) { return; }
            // Removes the page the viewer shows, which the Instance setter took from Selected.
            bMain.Delete(Viewer.Page); //Tell the database to remove currently selected page.
            StatusBar.Pages = bMain.Count;
            if (!First)
            {
                // On a later instance of the same subpage, step to the previous instance; at
                // instance 0, Back moves to the previous subpage and sets instance 0 there.
                if (TTUI.ABInst.SelectedIndex > 0) { Selected.Instance = TTUI.ABInst.SelectedIndex - 1; }
                else { Back(); } //Only trigger this when we need to.
                GoTo(Selected, false); //Last would trigger a .Backing when deleting the last page making things weird.
            }
            else if (bMain.Count > 0) { Reset(); } //Start over at root subpage
        }

        public void Clear()
        {
            EventsOff(); //Events would fire as we started nulling comboboxes and as they can reference the database they would trigger null reference exceptions.
            TTUI.ABMag.ComboBox.DataSource = null; //Comboboxes won't populate (barring abusive use of datasources in SelectedIndexChanged...)
            TTUI.ABPage.ComboBox.DataSource = null;
            TTUI.ABSPage.ComboBox.DataSource = null;
            TTUI.ABInst.ComboBox.DataSource = null;
            // With the lists emptied, all four boxes and both buttons are disabled so that no
            // selection can reach the binder.
            TTUI.ABMag.Enabled = false;
            TTUI.ABPage.Enabled = false;
            TTUI.ABSPage.Enabled = false;
            TTUI.ABInst.Enabled = false;
            TTUI.ABBack.Enabled = false;
            TTUI.ABNext.Enabled = false;
            // Releases the cached address and key lists; the binder stays for Reset or GoTo.
            Selected = null;
            Keys = new TTKeys();
            EventsOn(); //These are turned back on for Reset() calls.
        }
    }
}

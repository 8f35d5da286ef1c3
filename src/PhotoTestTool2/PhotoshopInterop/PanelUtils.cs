/*
 * Reads Photoshop's panel list from the application descriptor and shows or hides supported
 * panels. GetPanelsActionList fetches the list, GetPanelsInfo turns each entry into a PanelInfo
 * through MakePanelInfo, and SetPanelVisibility looks a panel up there by id. Panels are switched
 * with a toggle menu command, so the command runs only when the reported visibility differs from
 * the requested one. The static dictionary decides which panel ids have such a command.
 */
using Photoshop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;

namespace PhotoTestTool2.PhotoshopInterop
{
    public static class PanelUtils
    {
        private const string timelinePanelId = "panelid.static.animation";

        /// <summary>
        /// Maps a panel id to the string ID of the menu command that toggles it. The static
        /// constructor registers only the timeline panel.
        /// </summary>
        private static IDictionary<string, string> id2toggleActionStr;

        static PanelUtils()
        {
            id2toggleActionStr = new Dictionary<string, string>();
            id2toggleActionStr.Add(timelinePanelId, "toggleAnimationPalette");
        }

        public static List<PanelInfo> GetPanelsInfo(Application app)
        {
            int panelList = app.StringIDToTypeID("panelList");
            List<PanelInfo> ret = new List<PanelInfo>();

            var fullList = GetPanelsActionList(app);
            for (int i = 0, listCount = fullList.Count; i < listCount; ++i)
            {
                // Each entry goes through CheckObject with the panelList key before GetObjectValue
                // reads it as a descriptor.
                fullList.CheckObject(i, panelList);
                var elem = MakePanelInfo(fullList.GetObjectValue(i));
                ret.Add(elem);
            }

            return ret;
        }

        public static void ShowAnimationPanel(Application app, bool visible)
        {
            SetPanelVisibility(app, timelinePanelId, visible);
        }

        private static void SetPanelVisibility(Application app, string panelId, bool visible)
        {
            // Unsupported ids throw a plain Exception before the panel list is read.
            if (!id2toggleActionStr.ContainsKey(panelId))
            {
                throw new Exception($"Panel id is not supported: {panelId}");
            }

            // If no panel has this id, the call does nothing. With visible=true and the timeline
            // already visible the toggle is skipped, while visible=true with it hidden runs the
            // toggle once.
            var panelInfo = GetPanelsInfo(app).Find(x => x.id == panelId);

            if (panelInfo != null && panelInfo.visible != visible)
            {
                string toggleStrActionId = id2toggleActionStr[panelId];
                int msgID = app.StringIDToTypeID(toggleStrActionId);
                RunMenuItem(app, msgID);
            }
        }

        /// <summary>
        /// Selects the menu item given by its type ID through a select action on a menu-item
        /// reference.
        /// </summary>
        private static void RunMenuItem(Application app, int menuItemId)
        {
            int idslct = app.CharIDToTypeID("slct");
            int idnull = app.CharIDToTypeID("null");
            int idMn = app.CharIDToTypeID("Mn  ");
            int idMnIt = app.CharIDToTypeID("MnIt");

            var desc131 = PS.CreateActionDescriptor();
            var ref37 = PS.CreateActionReference();
            ref37.PutEnumerated(idMn, idMnIt, menuItemId);
            desc131.PutReference(idnull, ref37);
            app.ExecuteAction(idslct, desc131, PsDialogModes.psDisplayNoDialogs);
        }

        private static PanelInfo MakePanelInfo(ActionDescriptor descriptor)
        {
            var app = descriptor.Application;

            int Nm = app.CharIDToTypeID("Nm  ");
            int Idnt = app.CharIDToTypeID("Idnt");
            int Vsbl = app.CharIDToTypeID("Vsbl");
            int obscured = app.StringIDToTypeID("obscured");

            // Each key is checked against the type its Get call below expects before any value is
            // read.
            descriptor.CheckKey(Nm, PsDescValueType.psDescValueTypeString);
            descriptor.CheckKey(Idnt, PsDescValueType.psDescValueTypeString);
            descriptor.CheckKey(Vsbl, PsDescValueType.psDescValueTypeBoolean);
            descriptor.CheckKey(obscured, PsDescValueType.psDescValueTypeBoolean);

            string Nm_value = descriptor.GetString(Nm);
            string Idnt_value = descriptor.GetString(Idnt);
            bool Vsbl_value = descriptor.GetBoolean(Vsbl);
            bool obscured_value = descriptor.GetBoolean(obscured);

            return new(Nm_value, Idnt_value, Vsbl_value, obscured_value);
        }

        private static ActionList GetPanelsActionList(Application app)
        {
            int capp = app.CharIDToTypeID("capp");
            int Ordn = app.CharIDToTypeID("Ordn");
            int Trgt = app.CharIDToTypeID("Trgt");
            int panelList = app.StringIDToTypeID("panelList");

            var ref1 = PS.CreateActionReference();
            // The enumerated target reference on the application class addresses Photoshop itself,
            // whose descriptor holds the panelList list.
            ref1.PutEnumerated(capp, Ordn, Trgt);

            return app.ExecuteActionGet(ref1).GetList(panelList);
        }
    }
}

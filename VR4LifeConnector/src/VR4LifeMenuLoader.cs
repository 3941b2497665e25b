/*
 * Builds a MAXScript block that adds a Vr4Life menu with two action items to the end of the 3ds
 * Max main menu bar, then hands the block to MaxscriptSDK to run.
 */
using ManagedServices;

namespace VR4LifeConnector
{
    public class VR4LifeMenuLoader
    {
        /// <summary>
        /// Safe to repeat, because the script first removes any #vr4life callback and any existing
        /// Vr4Life menu, so duplicates do not pile up.
        /// </summary>
        public static void Initialize()
        {
            // This script manually clears and rebuilds the top-level menu via callback
            var mxs = @"
            (
                global setupVRMenu
                fn setupVRMenu = (
                    local mbar = menuMan.getMainMenuBar()
                    local existing = menuMan.findMenu ""Vr4Life""
                    if existing != undefined do menuMan.unRegisterMenu existing
                    
                    local m = menuMan.createMenu ""Vr4Life""
                    m.addItem (menuMan.createActionItem ""VR4Life_Launcher"" ""Immerse Games"") -1
                    m.addItem (menuMan.createActionItem ""VR4Life_Update"" ""Immerse Games"") -1
                    
                    mbar.addItem (menuMan.createSubMenuItem ""Vr4Life"" m) (mbar.numItems())
                    menuMan.updateMenuBar()
                )
                callbacks.removeScripts id:#vr4life
                callbacks.addScript #cuiRegisterMenus ""setupVRMenu()"" id:#vr4life
                setupVRMenu()
            )";

            // Runs the script now; the #cuiRegisterMenus callback it installs runs setupVRMenu
            // again whenever menus are re-registered.
            MaxscriptSDK.ExecuteMaxscriptCommand(mxs, MaxscriptSDK.ScriptSource.Embedded);
        }
    }
}

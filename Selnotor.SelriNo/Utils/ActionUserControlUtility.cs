/*
 * Keeps one editor control per action type and swaps the one shown in the parent's right split
 * panel to match the selected event-table entry presenter. The constructor builds every control up
 * front, hides it and forwards its presenter-change event to the parent. ShowActionUserControl
 * removes the previous control from the panel, looks up the control for the new presenter's action
 * type, binds the presenter and brings the control to the front. CurrentPresenter is what makes
 * repeated calls for the same selection do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Controls;
using Selnotor.SelriNo.Controls.Actions;
using Selnotor.SelriNo.Presenters;
using Selnotor.Log;
using Selnotor.Bdk.VendorInterface;

namespace Selnotor.SelriNo.Utils
{
    public class ActionUserControlUtility
    {
        public Dictionary<ActionType, IActionUserControl> ActionsUserControlDictionary { get; set; }
        public IActionUserControl CurrentActionUserControl { get; set; }
        public DeviceConfigurationControl ParentUserControl { get; set; }
        public EventTableEntryPresenter CurrentPresenter { get; set; }

        public ActionUserControlUtility( DeviceConfigurationControl parent )
        {
            ParentUserControl = parent;
            CurrentPresenter = null;
            
            // Barcode, Codec, MouseClick, None and String each get their own NoneActionUserControl
            // instance, so all of them show the same empty editor.
            ActionsUserControlDictionary = new Dictionary<ActionType, IActionUserControl>
            {
                { ActionType.Barcode, new NoneActionUserControl() },
                { ActionType.Codec, new NoneActionUserControl() },
                { ActionType.ExecSpeech, new ExecSpeechActionUserControl() },
                { ActionType.Joystick, new JoystickActionUserControl() },
                { ActionType.Keyboard, new KeyboardActionUserControl() },
                { ActionType.Keycode, new KeycodeActionUserControl() },
                { ActionType.Led, new LedActionUserControl() },
                { ActionType.Mouse, new MouseActionUserControl() },
                { ActionType.MouseClick, new NoneActionUserControl() },
                { ActionType.None, new NoneActionUserControl() },
                { ActionType.String, new NoneActionUserControl() },
                { ActionType.Volume, new VolumeActionUserControl() }
            };


            foreach( var entry in ActionsUserControlDictionary.Values )
            {
                // Every entry must derive from UserControl; otherwise the cast gives null and the
                // next line throws.
                var control = entry as UserControl;

                control.Location = new System.Drawing.Point( 0, 0 );
                control.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                entry.Show( false );
                control.Hide();
                // Wired once here, so the parent hears edits from whichever control is active
                // without subscribing again on each swap.
                entry.EventTableEntryPresenterChanged += ParentUserControl.EventTableEntryPresenterChanged;
            }
        }

        public void ShowActionUserControl( EventTableEntryPresenter presenter )
        {
            try
            {
                // A reference check: selecting the same presenter again leaves the current control
                // untouched.
                if( CurrentPresenter == presenter )
                {
                    return;
                }

                // Set before the swap, so if a later step throws, a retry with this presenter
                // returns early at the check above.
                CurrentPresenter = presenter;

                if( CurrentActionUserControl != null )
                {
                    CurrentActionUserControl.Show( false );
                    (CurrentActionUserControl as UserControl).Hide();
                    ParentUserControl.splitContainer.Panel2.Controls.Remove(CurrentActionUserControl as UserControl);
                    CurrentActionUserControl = null;
                }

                // A null presenter leaves the panel empty and CurrentActionUserControl null.
                if( presenter == null )
                {
                    return;
                }

                if( ActionsUserControlDictionary.ContainsKey(presenter.EventTableEntry.ActionType) )
                {
                    CurrentActionUserControl = ActionsUserControlDictionary[presenter.EventTableEntry.ActionType];
                }
                else
                {
                    // An action type missing from the dictionary falls back to the empty editor.
                    CurrentActionUserControl = ActionsUserControlDictionary[ActionType.None];
                }

                ParentUserControl.splitContainer.Panel2.Controls.Add( CurrentActionUserControl as UserControl );

                // The presenter is bound before the control is shown.
                CurrentActionUserControl.SetEventTableEntryPresenter( presenter ); 

                CurrentActionUserControl.Show( true );

                (CurrentActionUserControl as UserControl).Show();

                (CurrentActionUserControl as UserControl).Refresh();

                (CurrentActionUserControl as UserControl).BringToFront();
            }
            catch( Exception exception )
            {
                // Errors are logged and swallowed, which can leave the panel with no control.
                Logger.Log( "Error in ShowActionUserControl: {0}", exception.Message );
            }
        }

        public void HideCurrentActionUserControl()
        {
            // Hides only through the control's own Show(false). The control stays in the panel and
            // CurrentPresenter is kept, so showing the same presenter again returns early without
            // making it visible.
            if( CurrentActionUserControl != null )
            {
                CurrentActionUserControl.Show( false );
            }
        }
    }
}

//------------------------------------------------------------------------------
// Strongly typed resource class over Resources.resx, written by hand in the form that
// StronglyTypedResourceBuilder gives; it holds only the images the code reads.
//------------------------------------------------------------------------------

namespace manager.fiscal.io {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("manager.fiscal.io.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap gif_loading {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("gif_loading")));
            }
        }

        internal static global::System.Drawing.Bitmap imaage_balance {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("imaage_balance")));
            }
        }

        internal static global::System.Drawing.Bitmap image_access_control {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_access_control")));
            }
        }

        internal static global::System.Drawing.Bitmap image_add_object {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_add_object")));
            }
        }

        internal static global::System.Drawing.Bitmap image_changes {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_changes")));
            }
        }

        internal static global::System.Drawing.Bitmap image_company {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_company")));
            }
        }

        internal static global::System.Drawing.Bitmap image_configuration {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_configuration")));
            }
        }

        internal static global::System.Drawing.Bitmap image_continue {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_continue")));
            }
        }

        internal static global::System.Drawing.Bitmap image_delete_object {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_delete_object")));
            }
        }

        internal static global::System.Drawing.Bitmap image_favicon {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_favicon")));
            }
        }

        internal static global::System.Drawing.Bitmap image_form_help {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_form_help")));
            }
        }

        internal static global::System.Drawing.Bitmap image_help {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_help")));
            }
        }

        internal static global::System.Drawing.Bitmap image_installer {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_installer")));
            }
        }

        internal static global::System.Drawing.Bitmap image_next_step {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_next_step")));
            }
        }

        internal static global::System.Drawing.Bitmap image_pause {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_pause")));
            }
        }

        internal static global::System.Drawing.Bitmap image_process_done {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_process_done")));
            }
        }

        internal static global::System.Drawing.Bitmap image_refresh {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_refresh")));
            }
        }

        internal static global::System.Drawing.Bitmap image_remove {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_remove")));
            }
        }

        internal static global::System.Drawing.Bitmap image_schedule {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_schedule")));
            }
        }

        internal static global::System.Drawing.Bitmap image_screen_close {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_screen_close")));
            }
        }

        internal static global::System.Drawing.Bitmap image_start {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_start")));
            }
        }

        internal static global::System.Drawing.Bitmap image_stopped {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_stopped")));
            }
        }

        internal static global::System.Drawing.Bitmap image_support {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("image_support")));
            }
        }
    }
}

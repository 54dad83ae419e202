namespace HamBook.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan is null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("HamBook.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string CAT_command_method_not_found => ResourceManager.GetString("CAT_command_method_not_found", Culture);

        internal static string CAT_command_not_found => ResourceManager.GetString("CAT_command_not_found", Culture);

        internal static string Could_not_change_channel => ResourceManager.GetString("Could_not_change_channel", Culture);

        internal static string Could_not_create_assembly => ResourceManager.GetString("Could_not_create_assembly", Culture);

        internal static string Could_not_enable_tuner => ResourceManager.GetString("Could_not_enable_tuner", Culture);

        internal static string Could_not_instantiate_assembly => ResourceManager.GetString("Could_not_instantiate_assembly", Culture);

        internal static string Could_not_start_tuning => ResourceManager.GetString("Could_not_start_tuning", Culture);

        internal static string Disposing_assembly => ResourceManager.GetString("Disposing_assembly", Culture);

        internal static string Error_encountered_while_disposing_object => ResourceManager.GetString("Error_encountered_while_disposing_object", Culture);

        internal static string Registering_commands => ResourceManager.GetString("Registering_commands", Culture);

        internal static string Unable_to_register_assembly => ResourceManager.GetString("Unable_to_register_assembly", Culture);

        internal static string Unknown_error_while_tuning => ResourceManager.GetString("Unknown_error_while_tuning", Culture);
    }
}

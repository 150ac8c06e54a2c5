using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AotfManager
{
    public partial class AotfManagerAbout : Window
    {
        /// <summary>
        /// Fills the About fields from the assembly attributes; an attribute that is missing shows
        /// as an empty string.
        /// </summary>
        public AotfManagerAbout()
        {
            // Required to initialize variables
            this.InitializeComponent();

            // Fill in the fields from the assembly attributes
            this.Title             = String.Format("About {0}", AssemblyTitle);
            this.Product.Content   = AssemblyProduct;
            this.Version.Content   = String.Format("Version {0}", AssemblyVersion);
            this.CompanyName.Content = AssemblyCompany;
            this.Description.Text  = AssemblyDescription;
            this.CopyrightLabel.Content = AssemblyCopyright;
        } // end AotfManagerAbout

        /// <summary>
        /// Falls back to the file name of the assembly when the title attribute is missing or
        /// empty.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                // Check if there are any titles
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                } // end if

                // No Title found so return a valid title from the name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            } // end get
        } // end AssemblyTitle

        public string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            } // end get
        } // end AssemblyProduct

        /// <summary>
        /// Always present, because every assembly has a version, so there is no fallback.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        } // end AssemblyVersion

        public string AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            } // end get
        } // end AssemblyCompany

        public string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            } // end get
        } // end AssemblyDescription

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            } // end get
        } // end AssemblyCopyright

        /// <summary>
        /// Clears the main window's reference so that a later About request creates a new box and
        /// does not activate a closed one.
        /// </summary>
        private void AboutWindowClosing(object sender, CancelEventArgs e)
        {
            // If this about box is being closed then NULL the object AboutWindow in order
            // to avoid continuing to attempt to activate an unavailable window.
            AotfManagerWindow w = (AotfManagerWindow)Application.Current.MainWindow;
            // MainWindow can be null while the application shuts down.
            if (w != null)
            {
                w.AboutWindowClosing();
            } // end if
        } // end AboutWindowClosing
   }
} // end namespace AotfManager

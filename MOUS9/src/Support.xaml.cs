/*
 * Support page whose buttons are captioned from localized resources and each open a web page
 * formed by appending a fixed path segment to BASE_URL.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

using Saitek.Helpers;

namespace MOUS9
{
	/// <summary>
	/// Interaction logic for Support.xaml
	/// </summary>
	public partial class Support : UserControl
	{
		/// <summary>
		/// Each click handler appends its own segment, and because the base ends with a slash, no
		/// separator is added.
		/// </summary>
		private const string BASE_URL = "http://www.vendor.example/downloads/full/mous-9/"; 
		
		public Support()
		{
			this.InitializeComponent();
		}
		
		/// <summary>
		/// for localization
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Captions are set when the template is applied, so they follow the UI culture in
			// effect at that moment.
			base.OnApplyTemplate();
            ApplyLocalizationStrings();
		}

        /// <summary>
        /// Public so it can be called again after a culture change; the five buttons are
        /// upper-cased, while the three text blocks keep the casing of the resource.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            w_contactUsButton.Content               = Pr0fileEditorForms.Localize.ContactUs.ToUpper();
            w_driversAndSoftwareButton.Content      = Pr0fileEditorForms.Localize.DownloadDriversAndSoftware.ToUpper();
            w_downloadCommandPacksButton.Content    = Pr0fileEditorForms.Localize.DownloadProfiles.ToUpper();
            w_knowledgeBaseButton.Content           = Pr0fileEditorForms.Localize.Knowledgebase.ToUpper();
            w_submitTicketButton.Content            = Pr0fileEditorForms.Localize.SubmitATicket.ToUpper();

            w_turorialVideoTextBlock.Text           = Pr0fileEditorForms.Localize.TutorialVideo;
            w_programmingManualTextBlock.Text       = Pr0fileEditorForms.Localize.ReadProgrammingManual;
            w_quickStartTextBlock.Text              = Pr0fileEditorForms.Localize.QuickStartGuide;
        }


		private void Event_DownloadCommandPacksButton_Click(object sender, RoutedEventArgs e)
		{
            // Launch receives null as its second argument here, as in every other click handler in
            // this class.
            Saitek.Internet.Url.Launch( BASE_URL + "profiles", null );
		}

		private void Event_KnowledgeBaseButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "knowledgebase", null );
		}

		private void Event_SubmitTicketButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "ticket", null );
		}

		private void Event_ContactUsButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "contact", null );
		}

		private void Event_DriversAndSoftwareButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "software", null );
		}

		private void Event_TutorialVideoButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "video", null );
		}

		private void Event_ProgrammingManualButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "progmanual", null );
		}

		private void Event_QuickStartGuideButton_Click(object sender, RoutedEventArgs e)
		{
            Saitek.Internet.Url.Launch( BASE_URL + "qsg", null );
            
		}
	}
}

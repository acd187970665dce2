using System;

using Xamarin.Forms;
using Talvivik.Analytics.Portable;

namespace AreaBook
{
	public partial class LoginForm : BaseForm
	{
		#region - Fields -

		/// <summary>
		/// Set once in the constructor, it decides the toolbar, the titles and where to go after
		/// sign-in.
		/// </summary>
		private LoginContext _context;

		#endregion

		#region - Constructors -

		/// <summary>
		/// Sets up the toolbar and titles for the given context. The SignOut context also forgets
		/// the saved username and clears the user database.
		/// </summary>
		public LoginForm (LoginFormArgs args)
		{
			InitializeComponent ();

		    try
		    {
		        this._context = args.Context;

		        if ( this._context == LoginContext.Sync )
		        {
		            this.ToolbarItems.Add ( new ToolbarItem ( Strings.Cancel, null, OnCancelButtonTapped ) );
                    this.Title = Strings.Sync;
		            this.signInButton.Text = Strings.Sync;
		        }
		        else if ( this._context == LoginContext.SignOut )
		        {
		            // Remove the username from the app properties so nobody accidentally
		            // signs into another user's account.
		            if ( Application.Current.Properties.ContainsKey ( Strings.UsernameKey ) )
		            {
		                Application.Current.Properties.Remove ( Strings.UsernameKey );
		            }

		            // Clear out the user database.
		            UserBL.ClearDatabase ();
		        }
		        else if ( this._context == LoginContext.Pin )
		        {
		            // The Pin context opens PIN entry straight from the constructor without
		            // awaiting it. The same push happens again after a successful sign-in.
		            Navigation.PushAsync ( new PinForm ( new PinFormArgs ( PinContext.SignIn ) ) );
		        }
		        else if ( this._context == LoginContext.ForceSync )
		        {
		            this.Title = Strings.Sync;
		            this.signInButton.Text = Strings.Sync;
		        }
		    }
		    catch ( Exception )
		    {
		        // We can ignore this exception
		    }
		}

		#endregion

		#region - FormPage Overrides -

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// If the Properties include a username, add it to the username field automatically.
			if ( Application.Current.Properties.ContainsKey ( Strings.UsernameKey ) )
			{
				string username = Application.Current.Properties [ Strings.UsernameKey ] as string;

				if ( !String.IsNullOrWhiteSpace ( username ) )
				{
					this.usernameEntry.Text = username;

					// Turning the switch on means a later sign-in keeps the remembered username.
					this.saveSwitch.IsToggled = true;
				}
			}
		}

		protected override bool OnBackButtonPressed ()
		{
			// Returning true consumes the hardware back press, so it never leaves this screen.
			return true;    // Intentional had to disable button Test Site would not load
		}

		#endregion

		#region - Events and Handlers -

		async void OnSignInButtonTapped ( object sender, EventArgs args )
		{
		    // The label depends on Title containing "Sync", which happens only when the Sync or
		    // ForceSync branch in the constructor set it to Strings.Sync.
		    string title = this.Title.Contains ( "Sync" ) ? Strings.Syncing : Strings.SigningIn;

		    string message = title + Strings.ThisMayTakeAwhile;

		    Device.Hud.Show ( message );

            // Both exception kinds are held until after the try so the Hud is dismissed on every
            // path before any alert is shown or any rethrow happens.
            BLException blException = null;

            Exception genericException = null;

            try
            {
                // Sign in.
                await UserBL.SignIn ( this.usernameEntry.Text, this.passwordEntry.Text, this.saveSwitch.IsToggled );

                // Save the last login date.
                Application.Current.Properties [ Strings.LastLoginDateKey ] = DateTime.Now.ToString ();

                // Push the appropriate PinForm; with no PIN stored (as after the PIN lockout) a new one is created.
                if ( this._context == LoginContext.Initial || !Application.Current.Properties.ContainsKey ( Device.Crypto.Encrypt ( Strings.PinKey, Config.EncryptionPassword ) ) )
                {
                    await Navigation.PushAsync ( new PinForm ( new PinFormArgs ( PinContext.Create ) ) );
                }
                else if ( this._context == LoginContext.Pin )
                {
                    await Navigation.PushAsync ( new PinForm ( new PinFormArgs ( PinContext.SignIn ) ) );
                }
                else if ( this._context == LoginContext.SignOut )
                {
                    await Navigation.PushAsync ( new PinForm ( new PinFormArgs ( PinContext.Create ) ) );
                }
                else
                {
                    // Sync, ForceSync and any other context end here, which assumes this form was
                    // presented modally.
                    await Navigation.PopModalAsync ();
                }
            }
            catch ( BLException exception )
            {
                blException = exception;
            }
            catch ( Exception e )
            {
                genericException = e;
            }

            // Always dismiss the Hud
            Device.Hud.Dismiss ();

            // Display an error message in the event of a BLException.
            if ( blException != null )
            {
                await DisplayAlert ( Strings.AnErrorOccurred, blException.Message, Strings.Ok );

                // Log the error.
                Device.BugSnag.Notify ( blException );
                AnalyticsApi.LogError ( blException );
            }

            // If a generic exception occurred, throw it.
            if ( genericException != null )
            {
                // In an async void handler this exception is not returned to the caller; it is
                // raised on the UI synchronization context.
                throw genericException;
            }
		}

        async void OnCancelButtonTapped ()
        {
            await Navigation.PopModalAsync ();
        }

		#endregion
	}
}

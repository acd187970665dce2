using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace AreaBook
{
    /// <summary>
    /// One page serves three modes chosen by PinContext. The PIN is kept in
    /// Application.Current.Properties, with both the key and the value encrypted using
    /// Config.EncryptionPassword.
    /// </summary>
    public class PinForm : BaseForm
    {
        // variable holds how the form will function (create, reset, login)
        private PinContext _pinContext;
        // local variable holds number of failed login attempts (lockout after 5 attempts)
        private int _loginAttempts;

        public PinForm(PinFormArgs args)
        {
            InitializeComponent();

            // The mode is read once here. The save and enter handlers branch on it later, so it
            // must not change after construction.
            _pinContext = args.Context;

            // limit the number of characters entered into the pin caracter entry fields because the pins have to be exactly 4 digits
            enterPinEntry.TextChanged += OnTextChanged;
            createPinEntry.TextChanged += OnTextChanged;
            confirmPinEntry.TextChanged += OnTextChanged;

            // if context is to create a pin then enable the create/confirm pin entry fields, hide the enter pin entry field and sign in button
            if (_pinContext == PinContext.Create)
            {
                Title = Strings.CreatePin;
                enterPinLabel.IsVisible = false;
                enterPinEntry.IsVisible = false;
                enterButton.IsVisible = false;
            }
            // if the context is to sign in (with pin) then display the enter pin entry field and sign in button and hide the pin creation fields
            else if (_pinContext == PinContext.SignIn)
            {
                Title = Strings.SignIn;
                createPinLabel.IsVisible = false;
                createPinEntry.IsVisible = false;
                confirmPinLabel.IsVisible = false;
                confirmPinEntry.IsVisible = false;
                saveButton.IsVisible = false;
            }
            // if the context is to reset the pin then display all entry fields and the save pin button, but hide the sign in button.
            else if (_pinContext == PinContext.Reset)
            {
                Title = Strings.ResetPin;
                // Only Reset mode gets a Cancel item, so Create and SignIn offer no way to close
                // the page from here.
                ToolbarItems.Add(new ToolbarItem(Strings.Cancel, null, OnCancelButtonTapped));
                enterButton.IsVisible = false;
            }
        }

        #region -- Event Handlers --

        // provide functionality to create a new pin or reset an existing one
        private async void OnSaveButtonTapped(object sender, EventArgs args)
        {
            // An empty reason means success. Each check below overwrites title and reason, so when
            // several checks fail the alert shows only the last one. For example, "123" against
            // "124" reports PinsMustBeOfLength, not PinsMustMatch.
            string reason = string.Empty;
            string title = string.Empty;

            if (this._pinContext == PinContext.Create)
            {
                if (createPinEntry.Text == null || confirmPinEntry.Text == null)
                {
                    title = Strings.AnErrorOccurred;
                    reason = Strings.YouMustEnterAValueInEveryField;
                }
            }
            else if (this._pinContext == PinContext.Reset)
            {
                // check to see if user is entering the correct pin
                if (!Xamarin.Forms.Application.Current.Properties[Device.Crypto
                        .Encrypt(Strings.PinKey, Config.EncryptionPassword)]
                    .Equals(Device.Crypto.Encrypt(enterPinEntry.Text, Config.EncryptionPassword)))
                {
                    title = Strings.Incorrect;
                    reason = Strings.PinsDontMatch;
                }
                else if (createPinEntry.Text == null || confirmPinEntry.Text == null || enterPinEntry.Text == null)
                {
                    title = Strings.AnErrorOccurred;
                    reason = Strings.YouMustEnterAValueInEveryField;
                }

            }

            // if the confirm pin entry field is empty then raise an error
            if (string.IsNullOrWhiteSpace(confirmPinEntry.Text))
            {
                title = Strings.AnErrorOccurred;
                reason = Strings.MustConfirmPin;
            }
            // if the create pin entry field is empty then raise an error
            if (string.IsNullOrWhiteSpace(createPinEntry.Text))
            {
                title = Strings.AnErrorOccurred;
                reason = Strings.MustCreatePin;
            }
            // if pin entry and confirm pin entry don't match then raise an error
            if (!string.Equals(createPinEntry.Text, confirmPinEntry.Text))
            {
                title = Strings.AnErrorOccurred;
                reason = Strings.PinsMustMatch;
            }
            // if the pin is not exactly 4 characters long then raise an error
            if (createPinEntry.Text == null || createPinEntry.Text.Length != 4)
            {
                title = Strings.AnErrorOccurred;
                reason = Strings.PinsMustBeOfLength;
            }

            // check to see if the reason variable is empty. If so then save the new pin and pop the modal view.
            if (string.IsNullOrWhiteSpace(reason))
            {
                // By this point create and confirm are equal, so saving the confirm text stores
                // the same PIN. Sign-in compares ciphertexts, so this relies on Encrypt giving the
                // same output for the same input.
                Xamarin.Forms.Application.Current.Properties[Device.Crypto.Encrypt(Strings.PinKey, Config.EncryptionPassword)] = Device.Crypto.Encrypt(confirmPinEntry.Text, Config.EncryptionPassword);

                // The page is closed as a modal, so it must have been pushed modally.
                await Navigation.PopModalAsync();
            }
            // otherwise raise an error
            else
            {
                await DisplayAlert(title, reason, Strings.Ok);
            }
        }

        // allow the user to sign in with an existing pin
        private async void OnEnterButtonTapped(object sender, EventArgs args)
        {
            IDictionary<string, object> properties = Xamarin.Forms.Application.Current.Properties;
            string title = string.Empty;
            string reason = string.Empty;

            // check to see if the pin entry matches the correct pin
            if (!properties[Device.Crypto.Encrypt(Strings.PinKey, Config.EncryptionPassword)]
                .Equals(Device.Crypto.Encrypt(enterPinEntry.Text, Config.EncryptionPassword)))
            {
                // if the number of failed login attempts (locally) is 5 then pop the view, delete properties, raise error and return
                if (_loginAttempts == 5)
                {
                    // The count is checked before it is incremented. Wrong entries one to five
                    // raise it from 0 to 5, and the sixth wrong entry reaches this branch and
                    // removes the stored PIN.
                    await Navigation.PopAsync();
                    properties.Remove(Device.Crypto.Encrypt(Strings.PinKey, Config.EncryptionPassword));
                    title = Strings.Incorrect;
                    reason = Strings.LockoutDuration;
                    await DisplayAlert(title, reason, Strings.Ok);
                    return;
                }

                title = Strings.Incorrect;
                reason = Strings.PinsDontMatch;
                // The counter lives on this instance only, so a new PinForm starts again at zero.
                _loginAttempts++;
            }

            // if the reason text is empty the pin is correct, so pop the view
            if (string.IsNullOrWhiteSpace(reason))
            {
                // Only a matching PIN closes the page; any failure leaves it open with an alert.
                await Navigation.PopModalAsync();
            }
            // otherwise display the error
            else
            {
                await DisplayAlert(title, reason, Strings.Ok);
            }
        }

        private async void OnCancelButtonTapped()
        {
            // close the view
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Shared by all three entries. Setting Text raises TextChanged again, so a pasted "123456"
        /// is trimmed one character per call, 6 to 5 to 4.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            var entry = sender as Entry;
            var val = entry.Text;

            // if more than 4 characters are entered, remove the last one
            if (val.Length > 4)
            {
                // The last character is dropped, so the first four typed characters are kept.
                val = val.Remove(val.Length - 1);
                entry.Text = val;
            }
        }

        #endregion -- Event Handlers --

        /// <summary>
        /// Loads the XAML and binds the named controls. It must run before the constructor touches
        /// any field, and each name must match the x:Name in the XAML.
        /// </summary>
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::AreaBook.PinForm));
            enterPinLabel = this.FindByName<global::Xamarin.Forms.Label>("enterPinLabel");
            enterPinEntry = this.FindByName<global::Xamarin.Forms.Entry>("enterPinEntry");
            createPinLabel = this.FindByName<global::Xamarin.Forms.Label>("createPinLabel");
            createPinEntry = this.FindByName<global::Xamarin.Forms.Entry>("createPinEntry");
            confirmPinLabel = this.FindByName<global::Xamarin.Forms.Label>("confirmPinLabel");
            confirmPinEntry = this.FindByName<global::Xamarin.Forms.Entry>("confirmPinEntry");
            saveButton = this.FindByName<global::Xamarin.Forms.Button>("saveButton");
            enterButton = this.FindByName<global::Xamarin.Forms.Button>("enterButton");
        }

        private global::Xamarin.Forms.Label enterPinLabel;

        private global::Xamarin.Forms.Entry enterPinEntry;

        private global::Xamarin.Forms.Label createPinLabel;

        private global::Xamarin.Forms.Entry createPinEntry;

        private global::Xamarin.Forms.Label confirmPinLabel;

        private global::Xamarin.Forms.Entry confirmPinEntry;

        private global::Xamarin.Forms.Button saveButton;

        private global::Xamarin.Forms.Button enterButton;
    }
}

/*
 * Attached properties that show, hide, enable or disable an element according to the current
 * user's rights. Setting SecurityAccessToken binds the element's CurrentUser attached property to
 * the user in its data context and watches its visibility. A change of user, or the element
 * becoming visible, then calls UpdateControlSecurityAccess. That method resolves the configuration
 * service from the MvvmCross container and looks the token up by id. Depending on the token's
 * operation, it sets Visibility or IsEnabled from ValidateUserAccess.
 */
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Services;
using MvvmCross.Platform;
using System.Windows;
using System.Windows.Data;

namespace ObsaLix.WPF.Behaviors
{
    public class SecurityAccess : FrameworkElement
    {
        /// <summary>
        /// The value is a token id string, empty by default. Only a change runs TokenIdChanged, so
        /// an element left at the default gets no binding and is never checked.
        /// </summary>
        public static readonly DependencyProperty SecurityAccessTokenProperty =
                        DependencyProperty.RegisterAttached("SecurityAccessToken",
                                                          typeof(string),
                                                        typeof(SecurityAccess),
                                                     new PropertyMetadata
                                                     { PropertyChangedCallback = TokenIdChanged, DefaultValue = "" });

        private static void TokenIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast is outside any try block, so this property may only be attached to
            // UIElements.
            UIElement userAccess = (UIElement)d;

            // The binding has only a path, so it resolves against the element's DataContext. Each
            // new user value then reaches CurrentUserPropertyChanged.
            BindingOperations.SetBinding(userAccess, CurrentUserProperty, new Binding("ConfigurationService.Configuration.Security.CurrentUser"));

            // also check on visibility changes (toolbar etc.)
            userAccess.IsVisibleChanged += UserAccess_IsVisibleChanged;
        }

        public static void SetSecurityAccessToken(UIElement element, string value)
        {
            element.SetValue(SecurityAccessTokenProperty, value);
        }
        public static string GetSecurityAccessToken(UIElement element)
        {
            return (string)element.GetValue(SecurityAccessTokenProperty);
        }

        #region Current user property

        /// <summary>
        /// Holds the bound current user only so that its changes raise a callback; the access check
        /// never reads this value.
        /// </summary>
        public static readonly DependencyProperty CurrentUserProperty =
                            DependencyProperty.RegisterAttached("CurrentUser",
                                                              typeof(string),
                                                            typeof(SecurityAccess),
                                                         new PropertyMetadata
                                                         { PropertyChangedCallback = CurrentUserPropertyChanged, DefaultValue = null });


        private static void CurrentUserPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateControlSecurityAccess(d);
        }


        public static void SetCurrentUser(UIElement element, string value)
        {
            element.SetValue(CurrentUserProperty, value);
        }

        public static string GetCurrentUser(UIElement element)
        {
            return (string)element.GetValue(CurrentUserProperty);
        }

        #endregion

        // this is used in case of property reset before user logs in
        private static void UserAccess_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to visible re-checks access; becoming hidden does nothing.
            bool newValue = (bool)e.NewValue;
            if (newValue)
                UpdateControlSecurityAccess(sender as DependencyObject);
        }
      
        private static void SecurityAccessTokenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateControlSecurityAccess(d);
        }


        public static void UpdateControlSecurityAccess(DependencyObject d)
        {
            FrameworkElement userAccess = (FrameworkElement)d;

            // exceptions are swallowed, otherwise the slide show will collapse because
            // there is no config service available at design-time
            try
            {


                // Returning while no IConfigurationService can be resolved leaves the element's
                // current Visibility and IsEnabled untouched.
                if (!Mvx.CanResolve<IConfigurationService>())
                    return;

                IConfigurationService config = Mvx.Resolve<IConfigurationService>();

                if (config.Configuration == null)
                    return;

                // get security token by id
                var securityToken = config.Configuration.Security.GetSecurityAccessTokenById(GetSecurityAccessToken(userAccess));

                // An unknown token id also leaves the element as it is.
                if (securityToken == null)
                    return;

                // Operations other than Visibilty and Enabled fall through the switch with no
                // change.
                switch (securityToken.SecurityAccessOperation)
                {
                    case SecurityAccessOperation.Visibilty:
                        SetControlSecurityAccessVisibility(userAccess, securityToken.AccessTokenID, config);
                        break;
                    case SecurityAccessOperation.Enabled:
                        SetControlSecurityAccessEnabled(userAccess, securityToken.AccessTokenID, config);
                        break;
                }
            }

            catch { }
        }

        private static void SetControlSecurityAccessVisibility(FrameworkElement userAccess, string accessTokenId, IConfigurationService configService)
        {
            if (configService.Configuration == null)
                return;

            // if the visibility is bound, only hide the control and never make it visible
            bool isOnline = BindingOperations.IsDataBound(userAccess, UIElement.VisibilityProperty);
            // isOnline is true when Visibility has a binding. A bound element that is not
            // currently visible gets no value here, so its binding alone decides.
            if (isOnline && userAccess.IsVisible)
            {
                if (!configService.Configuration.Security.ValidateUserAccess(accessTokenId))
                    userAccess.Visibility = Visibility.Collapsed;
            }
            else if (!isOnline)
            {
                // Without a binding, the result of ValidateUserAccess fully decides: a denied user
                // gives Collapsed and an allowed one gives Visible.
                if (configService.Configuration.Security.ValidateUserAccess(accessTokenId))
                    userAccess.Visibility = Visibility.Visible;
                else
                    userAccess.Visibility = Visibility.Collapsed;
            }
        }

        private static void SetControlSecurityAccessEnabled(FrameworkElement userAccess, string accessTokenId, IConfigurationService configService)
        {
            if (configService.Configuration == null)
                return;

            // IsEnabled mirrors ValidateUserAccess, so an element disabled elsewhere is enabled
            // again for a permitted user.
            if (configService.Configuration.Security.ValidateUserAccess(accessTokenId))
                userAccess.IsEnabled = true;
            else
                userAccess.IsEnabled = false;
        }
    }
}

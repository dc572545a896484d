/* 站点登录的替身 (stand-in for the sign-in): Profile 属性取自请求中同名的 Cookie */
using System;
using System.Configuration;
using System.Web;
using System.Web.Profile;

public class SignInProfileProvider : SqlProfileProvider
{
    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
    {
        SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
        foreach (SettingsProperty property in properties)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(property);
            HttpCookie cookie = HttpContext.Current.Request.Cookies[property.Name];
            if (cookie != null)
            {
                value.PropertyValue = Convert.ChangeType(cookie.Value, property.PropertyType);
            }
            values.Add(value);
        }
        return values;
    }

    /// <summary>
    /// Saving does nothing here, unlike SqlProfileProvider, which writes the values to its
    /// database.
    /// </summary>
    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
    {
    }
}

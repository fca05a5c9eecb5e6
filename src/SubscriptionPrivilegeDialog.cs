/*
 * Two button handlers that open the privacy policy page and the terms of service page through
 * Application.OpenURL.
 */
using UnityEngine;

public class SubscriptionPrivilegeDialog : Dialog {


    public void OpenPrivacyPilicyUrl()
    {
        Application.OpenURL("https://policies.example/privacy");
    }

    public void OpenTermsOfServiceUrl()
    {
        Application.OpenURL("https://policies.example/terms");
    }
}

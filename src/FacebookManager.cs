using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The scene's link to the Facebook SDK: signs the player in and out, hands the login screens the
/// user id and token, and logs purchases. onFBLoginChange tells listeners after each sign-in
/// attempt and sign-out whether a player is signed in.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    private const string PURCHASE_CURRENCY = "USD";

    private static FacebookManager m_instance;
    public static FacebookManager Instance
    {
        get { return m_instance; }
    }

    public event Action<bool> onFBLoginChange;

    public bool isFBLogin
    {
        get { return FB.IsInitialized && FB.IsLoggedIn; }
    }

    /// <summary>
    /// Empty while nobody is signed in.
    /// </summary>
    public string UserId
    {
        get { return isFBLogin ? AccessToken.CurrentAccessToken.UserId : string.Empty; }
    }

    public string getUserToken
    {
        get { return isFBLogin ? AccessToken.CurrentAccessToken.TokenString : string.Empty; }
    }

    void Awake()
    {
        m_instance = this;
        if (!FB.IsInitialized)
        {
            FB.Init(onInitComplete);
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    private void onInitComplete()
    {
        notifyLoginChange();
    }

    public void Login()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, onLoginResult);
    }

    private void onLoginResult(ILoginResult result)
    {
        if (result.Error != null)
        {
            Debug.LogWarning("Facebook login failed: " + result.Error);
        }
        notifyLoginChange();
    }

    public void Logout()
    {
        FB.LogOut();
        notifyLoginChange();
    }

    public void refreshToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
    {
        FB.Mobile.RefreshCurrentAccessToken(callback);
    }

    /// <summary>
    /// Logs the cash price of the payment with its id and the number of items gained.
    /// </summary>
    public void LogPurchase(PaymentExcelEntity payment, List<ItemDBEntity> gainItems)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("paymentId", payment.id);
        parameters.Add("gainItemCount", gainItems == null ? 0 : gainItems.Count);
        FB.LogPurchase(payment.cashPaid, PURCHASE_CURRENCY, parameters);
    }

    private void notifyLoginChange()
    {
        if (onFBLoginChange != null)
        {
            onFBLoginChange(isFBLogin);
        }
    }
}

/*
 * Drives the sign-in screen, laying out its controls, picking text for the current partner mode
 * and performing the login. Login builds a provisional CurrentUser, has EvdeLixClient check it,
 * and then either fails, stops at the unconfirmed state while keeping the typed password in the
 * static startPW, or merges the server user with the locally stored copy and finishes through
 * CheckSchoolStatus. It also resets several shared flags from the base view model and
 * IntroductionViewModel on every attempt, so other screens see a fresh state after each login.
 */
using System;
using System.Collections.Generic;
using Common;
using Model;
using MobileDAL;

namespace ViewModel;

public class StartViewModel : BaseViewModel
{
	public enum Controls
	{
		controlsContainer,
		lblTitle,
		tbxUsername,
		tbxPassword,
		btnSignin,
		btnRegister,
		btnResetPassword,
		btnPrivacyPolicy,
		lblResetPassword,
		lblError,
		btnScanCode,
		alertView
	}

	public string StrExistingBelveDexUser;

	public string StrTitle;

	public string StrBtnSignin;

	public string StrBtnRegister;

	public string StrUsername;

	public string StrPassword;

	public string StrBtnResetPassword;

	public string StrLblResetPassword;

	public string StrError;

	public string StrCredentialsMismatch;

	public string StrInvalidEmail;

	private Dictionary<Controls, VMRectangle> _frames;

	/// <summary>
	/// Static, so it outlives this view model: Login writes the typed password here only for an
	/// unconfirmed account, and every new StartViewModel clears it.
	/// </summary>
	public static string startPW = "";

	/// <summary>
	/// Driven by EvdeLixClient.PartnerResponse during Login and reset to false at the start of each
	/// attempt.
	/// </summary>
	public bool ShouldDisplayExistingBelveDexUserAlert { get; set; }

	public StartViewModel(double screenX, double screenY)
	{
		InitFrames(screenX, screenY);
		InitStrings();
		startPW = "";
	}

	/// <summary>
	/// The title is chosen from PartnerLogin when this runs, so a later change to PartnerLogin
	/// shows no new title until InitStrings runs again.
	/// </summary>
	public override void InitStrings()
	{
		base.InitStrings();
		if (RegistrationTypeViewModel.PartnerLogin == Enums.PartnerRegistration.HomeDelivery)
		{
			StrTitle = LocalizedString("startHD_title");
		}
		else
		{
			StrTitle = LocalizedString("startVM_title");
		}
		StrBtnSignin = LocalizedString("startVM_signin");
		StrBtnRegister = LocalizedString("startVM_reg");
		StrUsername = LocalizedString("startVM_email");
		StrPassword = LocalizedString("startVM_PW");
		StrBtnResetPassword = LocalizedString("startVM_reset");
		StrLblResetPassword = LocalizedString("startVM_forgotPW");
		StrCredentialsMismatch = LocalizedString("startVM_mismatch");
		StrInvalidEmail = LocalizedString("startVM_EmailError");
		StrExistingBelveDexUser = LocalizedString("startVM_ExistingBelvedexUser");
	}

	public VMRectangle GetFrame(Controls control)
	{
		return _frames[control];
	}

	/// <summary>
	/// Positions use a 1024 by 768 reference; the username and password boxes stack at y 200 and
	/// 260, sign-in sits below at 340, and the register and reset buttons share the bottom row at
	/// 698.
	/// </summary>
	public void InitFrames(double screenX, double screenY)
	{
		_frames = new Dictionary<Controls, VMRectangle>();
		_frames.Add(Controls.tbxUsername, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(362.0, 200.0, 300.0, 50.0)));
		_frames.Add(Controls.tbxPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(362.0, 260.0, 300.0, 50.0)));
		_frames.Add(Controls.btnSignin, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(412.0, 340.0, 200.0, 50.0)));
		_frames.Add(Controls.btnRegister, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(112.0, 698.0, 200.0, 50.0)));
		_frames.Add(Controls.btnResetPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(712.0, 698.0, 300.0, 50.0)));
		_frames.Add(Controls.lblResetPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(602.0, 688.0, 210.0, 60.0)));
		_frames.Add(Controls.lblError, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(362.0, 370.0, 400.0, 60.0)));
	}

	/// <summary>
	/// Every path returns a LoginResponse and sets errorMsg, either through the client call or from
	/// the caught exception.
	/// </summary>
	public Enums.LoginResponse Login(string email, string password, out string errorMsg)
	{
		try
		{
			ShouldDisplayExistingBelveDexUserAlert = false;
			IntroductionViewModel.HasModalBeenShown = false;
			CurrentUser = new BelveDexUser();
			CurrentUser.Email = email;
			// HomeDelivery logins send the password as typed in EncryptedLoginPassword with a
			// fixed partner ID, while other logins send only its hash.
			if (RegistrationTypeViewModel.PartnerLogin == Enums.PartnerRegistration.HomeDelivery)
			{
				CurrentUser.EncryptedLoginPassword = password;
				CurrentUser.PartnerID = 1001;
			}
			else
			{
				CurrentUser.EncryptedPassword = HashPassword(password);
			}
			EvdeLixClient evdeLixClient = new EvdeLixClient();
			bool willSendEmail = false;
			bool shouldCheckTokenReceipt = true;
			IBelvedexUser belveDexUser = evdeLixClient.Login(CurrentUser, loadObjects: true, RegistrationTypeViewModel.PartnerLogin, out errorMsg, out willSendEmail, out shouldCheckTokenReceipt);
			PrivateTransactions = null;
			if (belveDexUser != null)
			{
				// Subscriptions load only after a non-null reply, and the online flag is false
				// whenever Reachability is null.
				RefreshUserSubscriptionsByLanguage((Reachability != null) && Reachability.IsOnline());
				RefreshAppStoreTransactions();
			}
			WarningShownFlag = false;
			// This check runs whether or not the login succeeded, so the alert flag can be set
			// even on a failed attempt.
			if (RegistrationTypeViewModel.PartnerLogin == Enums.PartnerRegistration.HomeDelivery && EvdeLixClient.PartnerResponse == Enums.PartnerUserStatus.ExistingBelveDexUser)
			{
				ShouldDisplayExistingBelveDexUserAlert = true;
			}
			// An empty or blank email on the returned user counts as failure; a user of another
			// IBelvedexUser type would throw InvalidCastException here, which the catch turns into
			// LoginFailed.
			if (belveDexUser == null || ((BelveDexUser)belveDexUser).Email.Trim().Length == 0)
			{
				return Enums.LoginResponse.LoginFailed;
			}
			// For an unconfirmed account CurrentUser stays the locally built object and the server
			// user is not stored.
			if (!belveDexUser.IsConfirmed)
			{
				startPW = password;
				return Enums.LoginResponse.LoginSuccessUnconfirmed;
			}
			IsNoUserSignedIn = false;
			CurrentUser = belveDexUser;
			// The server user is merged with the record SQLite holds for this email before it is
			// shared through CurrentUserViewModel.
			CurrentUser = UpdateFromServer(SQLiteDAC.ReadUser(email), CurrentUser as BelveDexUser);
			CurrentUserViewModel.User = CurrentUser;
			LogMessage("token NOW in DB", Common.LogVerbosity.HighlightValues);
			CurrentReadingLevel = CurrentUserViewModel.TargetLanguage.ReadingLevel;
			StartInteractionMonitoring();
			// A confirmed login still has its final response decided by CheckSchoolStatus rather
			// than returning success directly.
			return CheckSchoolStatus(true);
		}
		catch (Exception ex)
		{
			// Any exception in the steps above ends as LoginFailed with the exception text in
			// errorMsg.
			LogMessage("SVM Login error: " + ex.Message, Common.LogVerbosity.DBCalls);
			errorMsg = "SVM Login error: " + ex.Message;
			return Enums.LoginResponse.LoginFailed;
		}
	}
}

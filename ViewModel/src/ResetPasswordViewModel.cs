/*
 * Backs the password-reset screen by laying out its controls, loading its localized text and
 * running the two server steps. RequestPasswordReset asks EvdeLixClient to email a reset code, and
 * ResetPassword then submits that code with the new password, replacing CurrentUser when it
 * succeeds. Both return a Tuple whose bool reports success and whose string is the text to show.
 */
using System;
using System.Collections.Generic;

namespace ViewModel;

public class ResetPasswordViewModel : BaseViewModel
{
	/// <summary>
	/// Keys for GetFrame, but InitFrames maps only seven of them, so asking for any other member
	/// throws KeyNotFoundException.
	/// </summary>
	public enum Controls
	{
		requestContainer,
		btnBack,
		lblRequestTitle,
		lblResetTitle,
		lblCheckEmail,
		btnResendCode,
		tbxResetEmail,
		lblResetError,
		tbxEmail,
		tbxPassword,
		tbxPasswordConfirm,
		tbxResetCode,
		btnRequestReset,
		btnResetPassword,
		lblError,
		vwScrollView
	}

	public string StrRequestTitle;

	public string StrResetTitle;

	public string StrCheckEmail;

	public string StrResendCode;

	public string StrTbxEmailPlaceholder;

	public string StrTbxPasswordPlaceholder;

	public string StrTbxPasswordConfrimPlaceholder;

	public string StrTbxResetCodePlaceholder;

	public string StrBtnRequestReset;

	public string StrBtnResetPassword;

	public string StrInvalidEmail;

	public string StrMaxPasswordLengthExceeded;

	public string StrPasswordMismatch;

	public string StrWeakPassword;

	/// <summary>
	/// These four are static, so every new instance reloads them and all instances read the values
	/// left by the last one built.
	/// </summary>
	public static string StrGeneralError;

	public static string StrPasswordReset;

	public static string StrCodeSent;

	public static string StrCodeError;

	/// <summary>
	/// Rebuilt from scratch on each InitFrames call, so a second call replaces every earlier frame.
	/// </summary>
	private Dictionary<Controls, VMRectangle> _frames;

	public ResetPasswordViewModel(double screenX, double screenY)
	{
		InitFrames(screenX, screenY);
		InitStrings();
	}

	private void InitStrings()
	{
		base.InitStrings();
		StrRequestTitle = LocalizedString("resetPWVM_requestTitle");
		StrResetTitle = LocalizedString("resetPWVM_resetTitle");
		StrCheckEmail = LocalizedString("resetPWVM_checkEmail");
		StrResendCode = LocalizedString("confirmVM_resendcode");
		StrTbxEmailPlaceholder = LocalizedString("resetPWVM_email");
		StrTbxPasswordPlaceholder = LocalizedString("resetPWVM_PW");
		StrTbxPasswordConfrimPlaceholder = LocalizedString("resetPWVM_confirmPW");
		StrTbxResetCodePlaceholder = LocalizedString("resetPWVM_resetCode");
		StrBtnRequestReset = LocalizedString("resetPWVM_reqReset");
		StrBtnResetPassword = LocalizedString("resetPWVM_resetPW");
		StrInvalidEmail = LocalizedString("resetPWVM_emailWarning");
		StrMaxPasswordLengthExceeded = LocalizedString("resetPWVM_PWLenError");
		StrPasswordMismatch = LocalizedString("resetPWVM_mismatch");
		StrWeakPassword = LocalizedString("resetPWVM_PWError");
		StrGeneralError = LocalizedString("resetPWVM_err");
		StrCodeError = LocalizedString("resetPWVM_mismatch");
		StrPasswordReset = LocalizedString("resetPWVM_success");
		StrCodeSent = LocalizedString("resetPWVM_codeEmailed");
	}

	public VMRectangle GetFrame(Controls control)
	{
		return _frames[control];
	}

	/// <summary>
	/// Each rectangle is written against a 1024 by 768 reference layout and passed with the real
	/// screen size to CalculateFrame; the email box at 100,100 and its request button at 700,100
	/// share one row, and the rows below step down by 60.
	/// </summary>
	public void InitFrames(double screenX, double screenY)
	{
		_frames = new Dictionary<Controls, VMRectangle>();
		_frames.Add(Controls.tbxEmail, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(100.0, 100.0, 600.0, 50.0)));
		_frames.Add(Controls.btnRequestReset, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(700.0, 100.0, 350.0, 50.0)));
		_frames.Add(Controls.tbxPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(100.0, 160.0, 600.0, 50.0)));
		_frames.Add(Controls.tbxPasswordConfirm, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(100.0, 220.0, 600.0, 50.0)));
		_frames.Add(Controls.tbxResetCode, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(100.0, 280.0, 300.0, 50.0)));
		_frames.Add(Controls.btnResetPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(520.0, 280.0, 300.0, 50.0)));
		_frames.Add(Controls.lblError, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(100.0, 330.0, 600.0, 50.0)));
	}

	/// <summary>
	/// The string in the result is either StrCodeSent on success or the server's raw reply on
	/// failure.
	/// </summary>
	public Tuple<bool, string> RequestPasswordReset(string email)
	{
		// The email with a fixed suffix appended is hashed and sent alongside the plain address;
		// the returned string is the server's reply, not a password.
		string password = new MobileDAL.EvdeLixClient().RequestPasswordReset(email, HashPassword(email + "5wer!..f"));
		// Only a trimmed reply of "-1" or "0" counts as success, so " 0 " passes, while any other
		// text is returned unchanged for display.
		if (password.Trim() == "-1" || password.Trim() == "0")
		{
			return new Tuple<bool, string>(item1: true, StrCodeSent);
		}
		return new Tuple<bool, string>(item1: false, password);
	}

	public Tuple<bool, string> ResetPassword(string email, string resetCode, string password)
	{
		LogMessage("ResetPasswordViewModel.RestPassword", Common.LogVerbosity.DBCalls);
		Common.IBelvedexUser user = new MobileDAL.EvdeLixClient().ResetPassword(CurrentUser, email, HashPassword(resetCode + "!d.g3" + email.ToLower()), HashPassword(password), Common.UtilityFunctions.SimpleHash(resetCode));
		// A null user means the server refused the reset, and CurrentUser is then left as it was.
		if (user != null)
		{
			CurrentUser = user;
			return new Tuple<bool, string>(item1: true, StrPasswordReset);
		}
		return new Tuple<bool, string>(item1: false, StrCodeError);
	}
}

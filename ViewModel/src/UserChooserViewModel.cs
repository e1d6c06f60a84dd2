/*
 * Lays out the screen for choosing between child and parent users, sizing two lazily created
 * collection view models from the screen size. The constructor stores the size first, because
 * InitFrames reads each child view model's frame, which creates it on first access, and then adds
 * a 100-unit label strip above each view. It also loads the current school and reference user from
 * SQLite, and IsUnconfirmed is derived from that school.
 */
using System.Collections.Generic;
using Common;
using Model;
using MobileDAL;

namespace ViewModel;

public class UserChooserViewModel : BaseViewModel
{
	public enum Controls
	{
		childrenView,
		teachersView,
		parentsView,
		classesView,
		lblChildren,
		lblTeachers,
		lblParents,
		lblClasses,
		lblTitle
	}

	/// <summary>
	/// Both sizes must be set before ChildrenViewModel or ParentsViewModel is first read, since the
	/// lazy getters size from them.
	/// </summary>
	private double _screenWidth;

	private double _screenHeight;

	public string StrTitle;

	public string StrChildrenLabel;

	public string StrParentsLabel;

	public string StrVoidedToken;

	private Dictionary<Controls, VMRectangle> _frames;

	private ChildrenViewModel _childrenVM;

	private ParentsViewModel _parentsVM;

	public ChildrenViewModel ChildrenViewModel
	{
		get
		{
			if (_childrenVM == null)
			{
				// With a 1024 by 768 screen this frame starts at x 522, y 153.6 and is 337.92 wide
				// and 614.4 tall, filling the right half.
				_childrenVM = new ChildrenViewModel(10.0 + _screenWidth * 0.5, _screenHeight * 0.2, _screenWidth * 0.33, _screenHeight * 0.8, _screenWidth, _screenHeight, null);
			}
			return _childrenVM;
		}
	}

	public bool IsUnconfirmed
	{
		// True only when a school is loaded and its ID is below 1; with no school this is false.
		get
		{
			if (CurrentSchool != null)
			{
				return CurrentSchool.ID < 1;
			}
			return false;
		}
	}

	public ParentsViewModel ParentsViewModel
	{
		get
		{
			if (_parentsVM == null)
			{
				// Mirrors the children view on the left half; on a 1024-wide screen it starts at x
				// 164.08.
				_parentsVM = new ParentsViewModel(_screenWidth * 0.17 - 10.0, _screenHeight * 0.2, _screenWidth * 0.33, _screenHeight * 0.8, _screenWidth, _screenHeight);
			}
			return _parentsVM;
		}
	}

	public UserChooserViewModel(double screenX, double screenY)
	{
		// Stored before InitFrames because that call creates both child view models through their
		// getters.
		_screenHeight = screenY;
		_screenWidth = screenX;
		InitFrames(screenX, screenY);
		InitStrings();
		base.GradientStartColor = Settings.LimeBGColor;
		base.GradientEndColor = Settings.TurquoiseBGColor;
		CurrentSchool = SQLiteDAC.ReadSchool();
		ReferenceUser = SQLiteDAC.ReadReferenceUser();
		WarningShownFlag = false;
	}

	private void InitStrings()
	{
		StrTitle = LocalizedString("userChooserVM_Title");
		StrChildrenLabel = LocalizedString("userChooserVM_Children");
		StrParentsLabel = LocalizedString("userChooserVM_Mentors");
		StrVoidedToken = LocalizedString("userChooserVM_VoidedToken");
	}

	public VMRectangle GetFrame(Controls control)
	{
		return _frames[control];
	}

	public void InitFrames(double screenX, double screenY)
	{
		_frames = new Dictionary<Controls, VMRectangle>();
		_frames.Add(Controls.childrenView, ChildrenViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));
		if (ParentsViewModel != null)
		{
			_frames.Add(Controls.parentsView, ParentsViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));
		}
		// Each label is 100 units tall and sits directly above its view, at the view's X and
		// width; a view at y 153.6 gets its label at y 53.6.
		_frames.Add(Controls.lblParents, new VMRectangle(_frames[Controls.parentsView].X, _frames[Controls.parentsView].Y - 100.0, _frames[Controls.parentsView].Width, 100.0));
		_frames.Add(Controls.lblChildren, new VMRectangle(_frames[Controls.childrenView].X, _frames[Controls.childrenView].Y - 100.0, _frames[Controls.childrenView].Width, 100.0));
	}
}

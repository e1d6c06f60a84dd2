/*
 * Prepares a subscriptions screen and sends store purchases to the server. The constructor runs
 * InitStrings and then InitFrames, so GetFrame can read the three control rectangles.
 * CompleteAppStoreTransactions sends the purchases to the server and copies each transaction the
 * server returns into the local SQLite store. It then clears the cached transactions and rebuilds
 * the user's subscriptions and plans.
 */
using System;
using System.Collections.Generic;
using MobileDAL;
using Common;
using Common.Enums;
using Model;
using ViewModel.ClassOverview;

namespace ViewModel
{
    public class SubscriptionsViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnBack,
            lblTitle,
            tvwText
        }

        /// <summary>
        /// Static, so each new instance overwrites the values seen by all readers.
        /// </summary>
        public static string StrTitle;
		public static string StrSubsFile;
        Dictionary<Controls, VMRectangle> _frames;

        public SubscriptionsViewModel(double screenX, double screenY)
        {
            InitStrings();
            InitFrames(screenX, screenY);
        }

		public override void InitStrings()
		{
			base.InitStrings();
			StrTitle = LocalizedString("subsVM_Title");
			// English is the default; instruction language IDs 2, 3 and 4 pick the German, Spanish
			// and Russian files, and any other ID keeps English.
			StrSubsFile = "Stores/Texts/Subs_EN.htm";
			if (CurrentUser.InstructionLanguageID == 2)
			{
				StrSubsFile = "Stores/Texts/Subs_DE.htm";
			}
			if (CurrentUser.InstructionLanguageID == 3)
			{
				StrSubsFile = "Stores/Texts/Subs_ES.htm";
			}
			if (CurrentUser.InstructionLanguageID == 4)
			{
				StrSubsFile = "Stores/Texts/Subs_RU.htm";
			}
		}

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();

            // The back button is a square of side screenY / 20; for screenY 768 its top is 31
            // (30.72 rounded) and its side is 38 (38.4 rounded).
            _frames.Add(Controls.btnBack, new VMRectangle(30, Math.Round(screenY / 25), Math.Round(screenY / 20), Math.Round(screenY / 20)));
            _frames.Add(Controls.lblTitle, new VMRectangle(0, Math.Round(screenY * .04), screenX, 80));
            // The text view is inset by 50 on each side, starts at 170 and ends 30 above the
            // bottom of the screen.
            _frames.Add(Controls.tvwText, new VMRectangle(50, 170, screenX - 100, screenY - 200));
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        public static bool ProcessAppStoreTransaction(PrivateTransaction asTran)
        {
            return true;
        }

        public static List<PrivateTransaction> CompleteAppStoreTransactions(List<PrivateTransaction> privateTransactions)
        {
            // Returns null when there is no usable user or the account is not private, which tells
            // these cases apart from the empty list returned on failure.
            if (CurrentUser == null || CurrentUser.ID < 1 || !IsPrivateAccount)
            {
                return null;
            }

            try
            {
                var client = new EvdeLixClient();
                var inserted = client.SavePrivateTransactions(privateTransactions, CurrentUser);

                // Only the transactions the server returns are stored on the device, not every
                // transaction that was passed in.
                foreach (var t in inserted)
                {
                    SQLiteDAC.InsertPrivateTransaction(t);
                }


                PrivateTransactions = null;
                // The active subscriptions are built again once the device holds the new ones, so
                // that a check on another thread does not keep them without.
                RefreshUserSubscriptionsByLanguage(false);
                SubscriptionChooserVM.UpdatePlans();

                return inserted;
            }
            catch { }

            // Reached when the server call or a SQLite insert throws; the exception is swallowed,
            // and any rows inserted before it stay stored.
            return new List<PrivateTransaction>();
        }


    }
}

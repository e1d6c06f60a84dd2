/*
 * Holds screen rectangles for the home screen's controls, scaled from a 1024 by 768 design layout
 * to the real screen size. InitFrames must run before GetFrame, because it builds the dictionary
 * that GetFrame reads. Every entry except the main image goes through CalculateFrame.
 * CalculateFrame scales x and width by the horizontal ratio, and y and height by the vertical
 * ratio. The constructor also calls StartInteractionMonitoring from the base class.
 */
using System;
using System.Collections.Generic;

namespace ViewModel
{
    public class HomeViewModel : BaseViewModel
    {
        public enum Controls
        {
            imgMain,
            imgSpeedo,
            btnMyPages,
            btnMyBooks,
            btnRead,
            btnWrite,
            btnMessages,
            btnTrophies,
            lblLevel,
            vwBar,
            imgekidz,
            imgAvatar,
            lblRole,
            lblLogout
        };

        /// <summary>
        /// Stays null until InitFrames runs, so calling GetFrame before then throws a
        /// NullReferenceException.
        /// </summary>
        private Dictionary<Controls, VMRectangle> _frames;

        public HomeViewModel()
        {
            StartInteractionMonitoring();
        }

        public void InitFrames(double screenX, double screenY)
        {
            // A new dictionary is made on each call, so a second call replaces every frame;
            // reusing the old dictionary would make Add throw on duplicate keys.
            _frames = new Dictionary<Controls, VMRectangle>();

            // The main image starts below a top band that is screenY / 6.981982 high, rounded. At
            // 768 this gives 110, the same as the scaled height of vwBar, and the image fills the
            // height that remains.
            double posY = Math.Round(screenY / 6.981982);

            /* MAIN */
            _frames.Add(Controls.imgMain, new VMRectangle(0, posY, screenX, screenY - posY));

            /* BUTTONS */
            _frames.Add(Controls.btnMyPages, this.CalculateFrame(screenX, screenY, 1024, 768, 101, 212, 126, 31));
            _frames.Add(Controls.btnMyBooks, this.CalculateFrame(screenX, screenY, 1024, 768, 620, 357, 115, 65));
            _frames.Add(Controls.btnRead, this.CalculateFrame(screenX, screenY, 1024, 768, 476, 463, 123, 41));
            _frames.Add(Controls.btnWrite, this.CalculateFrame(screenX, screenY, 1024, 768, 235, 397, 127, 38));
            _frames.Add(Controls.btnTrophies, this.CalculateFrame(screenX, screenY, 1024, 768, 913, 683, 65, 65));
            _frames.Add(Controls.btnMessages, this.CalculateFrame(screenX, screenY, 1024, 768, 814, 683, 65, 65));

            /* LEVEL */
            _frames.Add(Controls.lblLevel, this.CalculateFrame(screenX, screenY, 1024, 768, 47, 727, 65, 21));
            _frames.Add(Controls.imgSpeedo, this.CalculateFrame(screenX, screenY, 1024, 768, 47, 671, 65, 60));

            /* FOOTER */
            _frames.Add(Controls.vwBar, this.CalculateFrame(screenX, screenY, 1024, 768, 0, 0, 1024, 110));
            _frames.Add(Controls.imgekidz, this.CalculateFrame(screenX, screenY, 1024, 768, 0, 40, 178, 50));

            /* ROLE */
            _frames.Add(Controls.lblRole, this.CalculateFrame(screenX, screenY, 1024, 768, 874, 20, 150, 45));
            _frames.Add(Controls.lblLogout, this.CalculateFrame(screenX, screenY, 1024, 768, 874, 65, 150, 45));

            /* AVATAR */
            _frames.Add(Controls.imgAvatar, this.CalculateFrame(screenX, screenY, 1024, 768, 784, 20, 90, 90));
        }

        /// <summary>
        /// After InitFrames, every Controls value has an entry, so the lookup fails only if
        /// InitFrames has not run.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Each value is rounded on its own, so x plus width can differ by one from a rounded right
        /// edge. For example, btnMyBooks at (620, 357, 115, 65) on a 2048 by 1536 screen has both
        /// ratios equal to 2 and becomes (1240, 714, 230, 130).
        /// </summary>
        public VMRectangle CalculateFrame(double screenX, double screenY, double origScreenX, double origScreenY, double origcontrolx, double origcontroly, double origcontrolwidth, double origcontrolheight)
        {
            double controlx, controly, controlwidth, controlheight;
            double relativeScreenX = screenX / origScreenX;
            double relativeScreenY = screenY / origScreenY;
            controlx = Math.Round(origcontrolx * relativeScreenX);
            controly = Math.Round(origcontroly * relativeScreenY);
            controlwidth = Math.Round(origcontrolwidth * relativeScreenX);
            controlheight = Math.Round(origcontrolheight * relativeScreenY);
            return new VMRectangle(controlx, controly, controlwidth, controlheight);
        }

    }
}

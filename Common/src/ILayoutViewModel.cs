/*
 * InitFrames takes the screen's width and height values and a platform code that defaults to 0,
 * and frames are held in an int-keyed dictionary and fetched per Enum control by GetFrame.
 */
using System;
using System.Collections.Generic;

namespace Common {
    public interface ILayoutViewModel {
        void InitFrames(double screenX, double screenY, int platform = 0);
        Enum Controls { get; set; }
        Dictionary<int, IVMRectangle> FramesDictionary { get; set; }
        IVMRectangle GetFrame(Enum control);
        double ScreenRatio { get; }
    }
}

/*
 * Collects process-wide settings and the mapping between production and test constellation
 * instances. DefaultConstellation picks the current instance, and IsTestPlatform and IsDEInstance
 * are derived from it. ConvertProdTestConstellationID uses IsTestPlatform to choose between
 * GetTestInstance and GetProdInstance, so changing DefaultConstellation at runtime changes every
 * later conversion. The remaining members are static values shared by the whole program, and most
 * of them can be reassigned.
 */
using System;
using System.Collections.Generic;

namespace Common
{
/// <summary>
/// All members are static and are read through the type name.
/// </summary>
public class Constants
{
    /// <summary>
    /// The current default constellation instance
    /// </summary>
    public static Enums.ConstellationInstance DefaultConstellation = Enums.ConstellationInstance.GermanyProd1;

    /// <summary>
    /// Helper method to check if the current default constellation is a test platform
    /// </summary>
    public static bool IsTestPlatform =>
        DefaultConstellation == Enums.ConstellationInstance.GermanyTest1 ||
        DefaultConstellation == Enums.ConstellationInstance.USATest1 ||
        DefaultConstellation == Enums.ConstellationInstance.UATest;

    /// <summary>
    /// Converts the incoming constellation ID to its test equivalent on a test platform, or to its prod equivalent otherwise
    /// </summary>
    /// <param name="cid"></param>
    /// <returns></returns>
    public static int ConvertProdTestConstellationID( int cid )
    {
        // The int is cast without a range check. A value that matches no listed instance passes
        // through the switch unchanged and comes back as the same number.
        Enums.ConstellationInstance cntp = (Enums.ConstellationInstance) cid;
        // For example, with DefaultConstellation set to GermanyProd1, IsTestPlatform is false, so
        // an incoming USATest1 id becomes USAProd1. With GermanyTest1 as the default, an incoming
        // GermanyProd1 id becomes GermanyTest1.
        if ( IsTestPlatform )
        {
            cntp = GetTestInstance ( cntp );
        }
        else
        {
            cntp = GetProdInstance ( cntp );
        }

        // The caller gets an int, so the result can be stored wherever the incoming id came from.
        return ( int ) cntp;

    }

    /// <summary>
    /// Gets the test instance ID for the current default constellation 
    /// </summary>
    /// <returns></returns>
    public static Enums.ConstellationInstance GetDefaultTestInstance()
    {
        // For example, a default of GermanyProd1 or GermanyTest1 both give GermanyTest1.
        return GetTestInstance ( DefaultConstellation );
    }

    /// <summary>
    /// Gets the prod instance ID for the current default constellation 
    /// </summary>
    /// <returns></returns>
    public static Enums.ConstellationInstance GetDefaultProdInstance()
    {
        // For example, a default of USATest1 or USAProd1 both give USAProd1.
        return GetProdInstance ( DefaultConstellation );
    }

    /// <summary>
    /// Given a constellation instance, will return the appropriate test instance equivalent
    /// </summary> 
    /// <param name="contype"></param>
    /// <returns></returns>
    public static Enums.ConstellationInstance GetTestInstance( Enums.ConstellationInstance contype )
    {
        // Each production instance maps to its paired test instance, and each test instance maps
        // to itself. Applying the mapping twice therefore gives the same result as applying it
        // once, and any instance not listed is returned unchanged.
        switch ( contype )
        {
            case Enums.ConstellationInstance.GermanyProd1:
                contype = Enums.ConstellationInstance.GermanyTest1;
                break;
            case Enums.ConstellationInstance.GermanyTest1:
                contype = Enums.ConstellationInstance.GermanyTest1;
                break;
            case Enums.ConstellationInstance.USAProd1:
                contype = Enums.ConstellationInstance.USATest1;
                break;
            case Enums.ConstellationInstance.USATest1:
                contype = Enums.ConstellationInstance.USATest1;
                break;
            case Enums.ConstellationInstance.UAProd:
                contype = Enums.ConstellationInstance.UATest;
                break;
            case Enums.ConstellationInstance.UATest:
                contype = Enums.ConstellationInstance.UATest;
                break;
        }

        return contype;
    }

    /// <summary>
    /// Given a constellation instance, will return the appropriate production instance equivalent
    /// </summary>
    /// <param name="contype"></param>
    /// <returns></returns>
    public static Enums.ConstellationInstance GetProdInstance( Enums.ConstellationInstance contype )
    {
        // Mirrors GetTestInstance: each test instance maps to its production pair, each production
        // instance maps to itself, and any instance not listed is returned unchanged.
        switch ( contype )
        {
            case Enums.ConstellationInstance.GermanyProd1:
                contype = Enums.ConstellationInstance.GermanyProd1;
                break;
            case Enums.ConstellationInstance.GermanyTest1:
                contype = Enums.ConstellationInstance.GermanyProd1;
                break;
            case Enums.ConstellationInstance.USAProd1:
                contype = Enums.ConstellationInstance.USAProd1;
                break;
            case Enums.ConstellationInstance.USATest1:
                contype = Enums.ConstellationInstance.USAProd1;
                break;
            case Enums.ConstellationInstance.UAProd:
                contype = Enums.ConstellationInstance.UAProd;
                break;
            case Enums.ConstellationInstance.UATest:
                contype = Enums.ConstellationInstance.UAProd;
                break;
        }

        return contype;
    }

    /// <summary>
    /// Visually shows recording button states in front-end 
    /// </summary>
    public static bool IsRecordingEnabled => true;

    /// <summary>
    /// Flag indicating whether this browser is web based or not (WinForms)
    /// </summary>
    public static bool IsWebApp { get; set; } = false;

    /// <summary>
    /// True for both German instances, test or production. IsTestPlatform, by contrast, groups the
    /// test instances of every region.
    /// </summary>
    public static bool IsDEInstance => DefaultConstellation == Enums.ConstellationInstance.GermanyTest1 ||
        DefaultConstellation == Enums.ConstellationInstance.GermanyProd1;

    /// <summary>
    /// The percentage of passing assessment questions at which a user can obtain completion at a level and unlock the next
    /// </summary>
    public static int BookQuestionsPassPercentage = 60;

    /// <summary>
    /// The available level assets in our system and in the entire order from lowest to highest
    /// </summary>
    public static readonly List<int> AvailableLevels =
    [
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11
    ];

    /// <summary>
    /// When identified in the database, causes a successful install of the child user
    /// </summary>
    public static int NewInstallFlag = 94133;

    /// <summary>
    /// The maximum allowed number of teachers a user can add to their control panel, anything over triggers a notice that they've reached their limit
    /// </summary>  
    public static int MaxTeacherCount = 100;

    /// <summary>
    /// Length of time a user must wait since last assessment attempt before they can try another courese assessment again
    /// </summary>
    public static TimeSpan AssessmentResetTime = new( -365, 0, -30, 0 );
}
}

/*
 * Contract for a value holder with int, long, string, double and DateTime slots.
 */
using System;


namespace Common
{
public interface IWidget
    {
        int IntVal { get; set; }
        long Int64Val { get; set; }
        string StringVal { get; set; }
        double DoubleVal { get; set; }
        DateTime DateTimeVal { get; set; }

        
    }
}

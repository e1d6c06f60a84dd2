/*
 * Contract for a reporting form of a school subscription: every member of ISchoolSubscription,
 * plus the country and class and student counts per language. It does not inherit
 * ISchoolSubscription, so a report object is not one unless its class implements both.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public interface ISchoolSubscriptionReport
    {
       
int ID { get; }
 int SchoolID { get; set; }
 DateTime CreatedDT { get; set; }
 int CreatedBy { get; set; }
 DateTime ModifiedDT { get; set; }
 int ModifiedBy { get; set; }
 /// <summary>
 /// Class and student counts come in one pair each for German, English and Spanish.
 /// </summary>
 int GermanClassCount { get; set; }
 int EnglishClassCount { get; set; }
 int SpanishClassCount { get; set; }
 int GermanStudentsCount { get; set; }
 int EnglishStudentsCount { get; set; }
 int SpanishStudentsCount { get; set; }
    string ReferenceID { get; set; }
    string SchoolName { get; set; }
    string Country { get; set; }
    bool IsDeleted { get; set; }
   bool Is30DayFree { get; set; }
    List<ISchoolSubscriptionAction> Actions { get; }
    void ProcessActions();
    bool IsEnabled { get; set; }
    bool IsCancelled { get; set; }
  int CurrentClasses { get; set; }
  int CurrentMaxStudents { get; set; }

  int PaymentCurrencyID { get; set; }
  int SubscriptionPeriodID { get; set; }
  bool IsRenewalActive { get; set; }
  DateTime CurrentEndDate { get; set; }


}
}

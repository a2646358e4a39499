/*
 * Fills two dropdowns with selectable values when the component starts: years from the current
 * year down to initAge, and days 1 to 31.
 */
using UnityEngine;
using System;
using MaterialUI;
using UnityEngine.UI;

public class DateDropdown : MonoBehaviour
{
    public MaterialDropdown d_day;
    public MaterialDropdown d_year;

    public int initAge;
    private int finalYear;
    private int finalDay;

    void Start()
    {
        CompleteYearDropdown();
        CompleteDayDropdown();
    }

    private void CompleteYearDropdown()
    {
        finalYear = System.DateTime.Now.Year;

        // initAge is compared with year numbers, so it is the earliest year offered, and years are
        // listed newest first. Each option gets an empty callback.
        for (int i = finalYear; i >= initAge; i--)
        {
            d_year.AddData(new OptionData(i.ToString(), null, () =>
            {

            }));
        }
    }

    private void CompleteDayDropdown()
    {
        // The day list is fixed at 31 entries and does not depend on any month.
        finalDay = 31;

        for (int i = 1; i <= finalDay; i++)
        {
            d_day.AddData(new OptionData(i.ToString(), null, () =>
            {

            }));
        }
    }
}

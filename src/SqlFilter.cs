/*
 * Checks that a comma- or semicolon-separated id list contains only digits, with an optional sign
 * and an optional decimal point.
 */
using System;
using System.Text.RegularExpressions;

 
  public class SqlFilter
  {
      /// <summary>
      /// ID可以是 1,2 这种数组ID
      /// </summary>
      public static bool isIDsValid(string intIDs)
      {
          intIDs = intIDs.Replace(",", "").Replace(";", "");
          Regex r = new Regex(@"^[+-]?\d*[.]?\d*$");
          return r.IsMatch(intIDs);
      }
  }

/*
 * Answers whether the current user belongs to any of several semicolon-separated role groups and
 * caches each answer in the ASP.NET session. Each property reads its own session key and calls
 * UserHelper.IsInAnyRoles only when nothing is stored yet, then writes the result back, so later
 * calls in the same session skip the check. A role change therefore takes effect only after the
 * session ends or its key is cleared. The properties need HttpContext.Current with a session, so
 * they work only inside a request.
 */
using System.Web;
using System.Web.Security;

 
  public class RoleHelper
  {

      public static string Admin = "administrators";
    
        public static string AutidRole = "administrators;admin manager;general manager;audit;admin operator;supervisor;manager;";
          public static string OpAdmin = "administrators;admin manager;admin operator;";
          public static string PowerView = "administrators;power view;admin manager;admin operator;";

          public static bool IsAdmin
          {
              get
              {
                  string key = "IsAdmin";
                  // The as cast yields null both for a missing key and for a value of another
                  // type, so either case triggers a fresh check.
                  bool? isInRole = HttpContext.Current.Session[key] as bool?;
                  if (!isInRole.HasValue)
                  {
                      isInRole = UserHelper.IsInAnyRoles(Admin);
                      HttpContext.Current.Session[key] = isInRole;
                  }
                  return isInRole.Value;
              }
          }

          public static bool IsOpAdmin
          {
              get
              {
                  string key = "IsOpAdmin";
                  bool? isInRole = HttpContext.Current.Session[key] as bool?;
                  if (!isInRole.HasValue)
                  {
                      isInRole = UserHelper.IsInAnyRoles(OpAdmin);
                      HttpContext.Current.Session[key] = isInRole;
                  }
                  return isInRole.Value;
              }
          }


          public static bool IsPowerView
          {
              get
              {
                  // This key differs from the property name, so any code clearing the cached
                  // answer must use "PowerView".
                  string key = "PowerView";
                  bool? isInRole = HttpContext.Current.Session[key] as bool?;
                  if (!isInRole.HasValue)
                  {
                      isInRole = UserHelper.IsInAnyRoles(PowerView);
                      HttpContext.Current.Session[key] = isInRole;
                  }
                  return isInRole.Value;
              }
          }

          public static bool IsAudit
          { 
              get {
                  string key = "IsAudit";
                     bool? isInRole = HttpContext.Current.Session[key] as bool?;
                      if (!isInRole.HasValue)
                      {
                          isInRole = UserHelper.IsInAnyRoles(AutidRole);
                          HttpContext.Current.Session[key] = isInRole;
                      }
                      return isInRole.Value;
              }
 }
  }

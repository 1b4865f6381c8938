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
                  string member = "IsAdmin";
                  var list = Admin;
                  bool? _bool = HttpContext.Current.Session[member] as bool?;
                  if (!_bool.HasValue)
                  {
                      _bool = UserHelper.IsInAnyRoles(list);
                      HttpContext.Current.Session[member] = _bool;
                  }
                  return _bool.Value;
              }
          }

          public static bool IsOpAdmin
          {
              get
              {
                  string member = "IsOpAdmin";
                  var list = OpAdmin;
                  bool? _bool = HttpContext.Current.Session[member] as bool?;
                  if (!_bool.HasValue)
                  {
                      _bool = UserHelper.IsInAnyRoles(list);
                      HttpContext.Current.Session[member] = _bool;
                  }
                  return _bool.Value;
              }
          }


          public static bool IsPowerView
          {
              get
              {
                  string member = "PowerView";
                  var list = PowerView;
                  bool? _bool = HttpContext.Current.Session[member] as bool?;
                  if (!_bool.HasValue)
                  {
                      _bool = UserHelper.IsInAnyRoles(list);
                      HttpContext.Current.Session[member] = _bool;
                  }
                  return _bool.Value;
              }
          }

          public static bool IsAudit
          { 
              get {
                  string member = "IsAudit";
                  var list = AutidRole;
                     bool? _bool = HttpContext.Current.Session[member] as bool?;
                      if (!_bool.HasValue)
                      {
                          _bool = UserHelper.IsInAnyRoles(list);
                          HttpContext.Current.Session[member] = _bool;
                      }
                      return _bool.Value;
              }
 }
  }

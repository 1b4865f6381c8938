 
  /// <summary>
  /// Holds semicolon-separated lists of role names as mutable static strings, grouping the roles
  /// treated as auditors, power users, administrators and operation admins.
  /// </summary>
  public class PurchaseConst
  {
    public PurchaseConst()
    {
      
    }
      public static string AutidRole = "administrators;admin manager;general manager;audit;admin operator;manager;supervisor";
      public static string PowerUsers ="administrators;"; 
      public static string Administrator = "administrators;";
      public static string OpAdmin = "administrators;admin operator;admin manager;";
  }

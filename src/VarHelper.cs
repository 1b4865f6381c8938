 
  /// <summary>
  /// Holds the app-relative paths of two XML configuration files as static fields.
  /// </summary>
  public class VarHelper
  {
      public static string Adpath = "~/app_data/ad.xml";
      public static string Emailpath = "~/app_data/email.xml";

    public VarHelper()
	{
		
	}
  }

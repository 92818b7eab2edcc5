/*
 * Holds the installation's version string, which is serialized as an XML attribute and is empty
 * until set.
 */
using System;

namespace SmartBuddy
{
  public class InstallationSettings
  {
    public InstallationSettings()
    {
    }

    private String version = String.Empty;

    [System.Xml.Serialization.XmlAttribute()]
    public String Version
    {
      get { return version; }
      set { version = value; }
    }
  }
}

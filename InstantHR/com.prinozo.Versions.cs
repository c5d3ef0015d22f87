// Web service proxy for the vendor's update service (Versions), in the form of a generated web-reference
// proxy. Its address is the setting "InstantHR.com.prinozo.Versions" in the application's config file.
namespace InstantHR.com.prinozo
{
	using System;
	using System.Configuration;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Xml.Serialization;

	/// <summary>
	/// The binding name and namespace tie this proxy to the service's SOAP binding. Both methods
	/// below use the same namespace for requests and responses.
	/// </summary>
	[WebServiceBinding(Name="VersionsSoap", Namespace="http://www.hrvendor.example/")]
	public class Versions : SoapHttpClientProtocol
	{
		public Versions()
		{
			// AppSettings returns null when the key is absent, and then the built-in address is
			// used. An empty value is not null and is used as it stands.
			string urlSetting = ConfigurationManager.AppSettings["InstantHR.com.prinozo.Versions"];
			this.Url = (urlSetting != null) ? urlSetting : "http://www.hrvendor.example/versions.asmx";
		}

		[SoapDocumentMethod("http://www.hrvendor.example/GetVersions2", RequestNamespace="http://www.hrvendor.example/", ResponseNamespace="http://www.hrvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public VersionsInfo2 GetVersions2()
		{
			// Invoke sends a wrapped document-literal request with no parameters and returns the
			// response parts. Element 0 is the return value, deserialized as VersionsInfo2.
			object[] results = this.Invoke("GetVersions2", new object[0]);
			return ((VersionsInfo2)(results[0]));
		}

		[SoapDocumentMethod("http://www.hrvendor.example/IsCustomerSupported", RequestNamespace="http://www.hrvendor.example/", ResponseNamespace="http://www.hrvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public bool IsCustomerSupported(long licenseKey, string company)
		{
			// The arguments are sent in the order licenseKey, company, and the single result part
			// is cast to bool.
			object[] results = this.Invoke("IsCustomerSupported", new object[] {licenseKey, company});
			return ((bool)(results[0]));
		}
	}

	[XmlType(Namespace="http://www.hrvendor.example/")]
	public class VersionsInfo2
	{
		public ServerVersion[] Server;
	}

	[XmlType(Namespace="http://www.hrvendor.example/")]
	public class ServerVersion
	{
		/// <summary>
		/// Each element pairs a file name with the version number the service reports for it.
		/// </summary>
		public string File;
		public int Version;
	}
}

/*
 * Sets up one static HTTP binding for the class, with MTOM encoding and a 65536-character string
 * limit. CreateUploadClient hands the service address to ResourceProvider's shared store and casts
 * what comes back to MaterialUploadClient.
 */
using System.ServiceModel;
using System.Xml;
using MaterialClient.ServiceReference1;

public sealed class MaterialClientFactory
{
	private static readonly BasicHttpBinding binding;

	static MaterialClientFactory()
	{
		binding = new BasicHttpBinding();
		// MTOM sends binary parts as raw attachments rather than as base64 text.
		binding.MessageEncoding = WSMessageEncoding.Mtom;
		// A new quota object replaces the binding's quotas, so only the string limit differs from
		// the defaults.
		XmlDictionaryReaderQuotas xmlDictionaryReaderQuotas = new XmlDictionaryReaderQuotas();
		xmlDictionaryReaderQuotas.MaxStringContentLength = 65536;
		binding.ReaderQuotas = xmlDictionaryReaderQuotas;
	}

	public static MaterialUploadClient CreateUploadClient(string serviceAddress)
	{
		object[] args = new object[1] { serviceAddress };
		// The cast throws if the store returns another type; a null result passes through.
		return (MaterialUploadClient)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "1LmD_YHG\"/", args);
	}
}

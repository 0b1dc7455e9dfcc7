/*
 * Every frame, also in edit mode, decodes toDecode into message when it is set, then encodes
 * message and decodes that result back into the inspector fields.
 */
using UnityEngine;
using SylaLio.nEncode;

namespace SylaLio
{
	[ExecuteInEditMode]
	public class EncodeDebogger : MonoBehaviour
	{
		public string toDecode;
		public string message;
		
		public string encoded;
		
		public string decoded;
		void Update()
		{
			if (!string.IsNullOrEmpty(toDecode))
				message = nEncoding.DecodeMessage(toDecode);

			encoded = nEncoding.EncodeMessage(message);
			decoded = nEncoding.DecodeMessage(encoded);
		}
	}
}

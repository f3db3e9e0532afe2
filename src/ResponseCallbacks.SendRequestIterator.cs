/*
 * Runs as the first step of a coroutine that configures a UnityWebRequest from a Source
 * description and then yields its send operation. MoveNext chooses one body in priority order:
 * raw text or JSON of user data, then a simple form, then multipart sections. It records a content
 * type, seeded first by a header lookup or a decoded default. It then installs certificate, upload
 * and download handlers, copies default and then per-request headers, applies optional timeout and
 * transfer settings, attaches the request to Source, and yields the send operation.
 * State holds the resume point: 0 runs setup, 1 finishes, and -1 means done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Proyecto26;
using UnityEngine;
using UnityEngine.Networking;

public static partial class ResponseCallbacks
{
	private sealed partial class SendRequestIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		public bool MoveNext()
		{
			int state = State;
			// State is set to -1 before dispatch, so a throw during setup leaves the iterator
			// finished instead of rerunning setup on the next call.
			State = -1;
			switch (state)
			{
			case 0:
				// Starts from Source's own body bytes. The branches below replace them only when
				// they build a body, so when none applies (or only Form is set) these bytes are
				// uploaded unchanged.
				BodyBytes = Source.GetBodyBytesCopy();
				ContentType = string.Empty;

				// ContentType is read from a copy of the headers under a decoded key. When the key
				// is absent, the decoded fallback on the next line is used instead.
				if (!Source.GetHeadersCopy().TryGetValue(RsaTextCodec.Decode(new byte[]{93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213, 219, 111, 63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170, 32, 212, 186, 70, 239, 36, 41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 69, 122, 102, 180, 225, 241, 220, 62, 221, 179, 46, 131}, false), out ContentType))
				{
					ContentType = RsaTextCodec.Decode(new byte[]{44, 39, 138, 1, 70, 69, 92, 197, 66, 81, 193, 56, 131, 198, 37, 231, 97, 67, 239, 219, 48, 116, 194, 255, 75, 41, 248, 47, 70, 230, 145, 98, 156, 164, 76, 173, 18, 29, 46, 59, 246, 87, 136, 61, 93, 93, 228, 134, 234, 64, 46, 121, 71, 153, 196, 0, 113, 13, 160, 95, 106, 113, 132, 74, 93, 66, 128, 86, 177, 230, 130, 138, 185, 206, 185, 253, 140, 228, 43, 211, 191, 196, 63, 20, 153, 40, 104, 40, 191, 143, 66, 226, 71, 206, 90, 103, 112, 189, 191, 237, 2, 92, 48, 192, 228, 222, 103, 204, 12, 189, 129, 238, 6, 121, 11, 160, 247, 166, 84, 234, 186, 43, 135, 67, 28, 155, 36, 212}, false);
				}
				// User data takes precedence over the text. With both set, the JSON of UserData is
				// sent and BodyText is ignored; with only BodyText, its text is sent as UTF-8.
				if (Source.UserData != null || !string.IsNullOrEmpty(Source.BodyText))
				{
					string rawData = Source.BodyText;
					if (Source.GetUserData() != null)
					{
						rawData = JsonUtility.ToJson(Source.UserData);
					}
					BodyBytes = Encoding.UTF8.GetBytes(rawData.ToCharArray());
				}
				else if (Source.FormFields != null && Source.FormFields.Count > 0)
				{
					// A non-empty field dictionary is serialized by Unity into a simple form body,
					// and the content type is swapped for a decoded constant.
					BodyBytes = UnityWebRequest.SerializeSimpleForm(Source.FormFields);
					ContentType = RsaTextCodec.Decode(new byte[]{22, 58, 233, 83, 129, 90, 246, 203, 80, 221, 51, 87, 226, 233, 184, 141, 228, 113, 231, 176, 237, 120, 132, 140, 101, 165, 49, 157, 155, 216, 1, 113, 210, 175, 237, 212, 36, 83, 127, 250, 232, 13, 187, 88, 111, 44, 143, 78, 148, 20, 172, 196, 6, 55, 240, 209, 47, 71, 170, 202, 216, 161, 98, 187, 101, 142, 125, 217, 128, 113, 232, 249, 36, 251, 91, 45, 195, 245, 215, 166, 46, 237, 171, 22, 63, 187, 96, 98, 139, 214, 234, 62, 36, 148, 36, 174, 124, 66, 246, 201, 67, 158, 87, 250, 210, 174, 212, 174, 251, 74, 99, 149, 179, 76, 168, 96, 44, 200, 35, 247, 6, 207, 16, 163, 3, 130, 115, 40}, false);
				}
				else if (Source.GetMultipartSectionList() != null && Source.GetMultipartSections().Count > 0)
				{
					// A fresh boundary is generated for each request. The same bytes separate the
					// sections and reappear in the content type below, so the two must match.
					byte[] boundary = UnityWebRequest.GenerateBoundary();
					byte[] formSections = UnityWebRequest.SerializeFormSections(Source.GetMultipartSectionList(), boundary);
					byte[] bytes2 = Encoding.UTF8.GetBytes(RsaTextCodec.Decode(new byte[]{93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213, 219, 111, 63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170, 32, 212, 186, 70, 239, 36, 41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 69, 122, 102, 180, 225, 241, 220, 62, 221, 179, 46, 131}, false) + Encoding.UTF8.GetString(boundary) + RsaTextCodec.Decode(new byte[]{56, 175, 226, 3, 109, 177, 1, 65, 163, 95, 114, 160, 215, 196, 238, 64, 181, 10, 35, 113, 9, 243, 166, 18, 211, 156, 109, 253, 193, 52, 89, 128, 229, 242, 104, 203, 57, 90, 166, 233, 101, 130, 34, 56, 93, 135, 3, 150, 246, 138, 10, 15, 147, 229, 153, 29, 99, 33, 209, 22, 210, 44, 163, 173, 163, 17, 116, 243, 211, 36, 133, 1, 225, 116, 180, 18, 204, 230, 215, 60, 114, 205, 49, 141, 139, 119, 205, 45, 88, 142, 25, 237, 207, 21, 112, 94, 109, 102, 163, 240, 222, 171, 193, 213, 210, 136, 154, 161, 236, 181, 189, 41, 228, 123, 32, 247, 178, 90, 146, 148, 241, 101, 71, 124, 108, 127, 106, 246}, false));
					// The body is the serialized sections followed by the closing bytes. For
					// example, 300 section bytes and 40 closing bytes give a 340-byte array, with
					// the closing bytes copied at offset 300.
					BodyBytes = new byte[formSections.Length + bytes2.Length];
					Buffer.BlockCopy(formSections, 0, BodyBytes, 0, formSections.Length);
					Buffer.BlockCopy(bytes2, 0, BodyBytes, formSections.Length, bytes2.Length);
					ContentType = RsaTextCodec.Decode(new byte[]{73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197, 130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174, 43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117, 189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102}, false) + Encoding.UTF8.GetString(boundary);
				}
				else if (Source.Form != null)
				{
					// Form alone clears the content type but leaves BodyBytes as copied from
					// Source.
					ContentType = string.Empty;
				}
				if (!string.IsNullOrEmpty(Source.Charset))
				{
					ContentType = Source.Charset;
				}
				if (Source.GetCertificatePolicyCopy() != null)
				{
					Request.certificateHandler = Source.CertificatePolicy;
				}
				// A raw body installed just after this replaces this uploader, so Source.Uploader
				// takes effect only when BodyBytes is null.
				if (Source.GetUploader() != null)
				{
					Request.uploadHandler = Source.Uploader;
				}
				if (BodyBytes != null)
				{
					Request.uploadHandler = new UploadHandlerRaw(BodyBytes);
					Request.uploadHandler.contentType = ContentType;
				}
				// Without a supplied downloader a buffer handler is always attached, so the
				// response is kept in memory.
				if (Source.Downloader != null)
				{
					Request.downloadHandler = Source.Downloader;
				}
				else
				{
					Request.downloadHandler = new DownloadHandlerBuffer();
				}
				// The header is set only for a non-empty type, so the Form case sends no content
				// type header.
				if (!string.IsNullOrEmpty(ContentType))
				{
					Request.SetRequestHeader(RsaTextCodec.Decode(new byte[]{56, 223, 70, 69, 229, 175, 147, 170, 16, 74, 197, 30, 133, 125, 67, 172, 211, 164, 90, 118, 94, 188, 13, 109, 172, 8, 212, 14, 171, 250, 98, 118, 151, 1, 10, 67, 179, 17, 154, 29, 40, 117, 13, 104, 144, 83, 173, 15, 171, 25, 178, 16, 86, 76, 99, 209, 165, 153, 185, 5, 235, 28, 19, 136, 221, 10, 90, 36, 181, 25, 38, 182, 29, 77, 86, 12, 197, 114, 58, 54, 211, 112, 67, 232, 41, 37, 74, 90, 101, 65, 212, 35, 40, 142, 116, 74, 19, 26, 163, 163, 63, 125, 250, 84, 85, 219, 24, 227, 199, 41, 208, 82, 88, 161, 162, 244, 152, 37, 193, 223, 1, 101, 71, 241, 150, 237, 222, 93}, false), ContentType);
				}
				// Default headers are set first and per-request headers after, so for a repeated
				// name the per-request value is the one set last.
				DefaultHeaderEnumerator = RequestSender.DefaultHeaders.GetEnumerator();
				try
				{
					while (DefaultHeaderEnumerator.MoveNext())
					{
						KeyValuePair<string, string> keyValuePair = DefaultHeaderEnumerator.Current;
						Request.SetRequestHeader(keyValuePair.Key, keyValuePair.Value);
					}
				}
				finally
				{
					// The finally blocks dispose each enumerator even if a SetRequestHeader call
					// throws.
					DefaultHeaderEnumerator.Dispose();
				}
				CustomHeaderEnumerator = Source.Headers.GetEnumerator();
				try
				{
					while (CustomHeaderEnumerator.MoveNext())
					{
						KeyValuePair<string, string> keyValuePair2 = CustomHeaderEnumerator.Current;
						Request.SetRequestHeader(keyValuePair2.Key, keyValuePair2.Value);
					}
				}
				finally
				{
					CustomHeaderEnumerator.Dispose();
				}
				// Each optional setting is copied only when it has a value; otherwise the request
				// keeps its existing value.
				if (Source.Timeout.HasValue)
				{
					Request.timeout = Source.Timeout.Value;
				}
				if (Source.GetChunkedTransfer().HasValue)
				{
					Request.chunkedTransfer = Source.ChunkedTransfer.Value;
				}
				if (Source.UseHttpContinue.HasValue)
				{
					Request.useHttpContinue = Source.UseHttpContinue.Value;
				}
				if (Source.MaxRedirects.HasValue)
				{
					Request.redirectLimit = Source.MaxRedirects.Value;
				}
				// The request is attached to Source after every setting, so Source reports on it. The
				// send operation then becomes the current value for the coroutine runner to wait on.
				Source.ActiveRequest = Request;
				CurrentValue = Request.SendWebRequest();
				// If disposal was requested during setup, State stays -1, so the next MoveNext
				// returns false instead of entering step 1.
				if (!IsDisposing)
				{
					State = 1;
				}
				return true;
			// Reached on resume after the send operation completes; the iterator ends and returns
			// false.
			case 1:
				State = -1;
				break;
			}
			return false;
		}

		/// <summary>
		/// Cancel clears the disposing flag and ends the iterator, so a later MoveNext falls
		/// through the switch and returns false.
		/// </summary>
		public void Cancel()
		{
			IsDisposing = false;
			State = -1;
		}

		public void Dispose()
		{
			// The flag stops a setup pass that is still running from advancing State to 1.
			IsDisposing = true;
			State = -1;
		}

		private object GetCurrent()
		{
			// Holds the send operation after setup and nothing before it.
			return CurrentValue;
		}

		public void Reset()
		{
			// The iterator cannot restart, so sending again needs a new instance.
			throw new NotSupportedException();
		}
	}
}

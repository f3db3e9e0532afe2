/*
 * Reads a web reply's text as a JSON array of TResponse and passes the outcome on. The nested
 * handler has fourteen near-identical methods, each taking the request's RecordException and
 * ResponseHelper. Each method checks one text accessor of the reply for content and parses that
 * accessor or another one with JsonParser.ParseJson. A parse exception is caught and logged
 * through LogParseError, with a message built from a byte array by RsaTextCodec.Decode. The
 * methods differ only in the accessor checked, the accessor parsed, the Options member passed and
 * the final bool. Nothing is shared between calls except the handler's Completed, which every
 * normal path ends in.
 */
using System;
using Proyecto26;

public static partial class ResponseCallbacks
{
    private sealed partial class ResponseHandler<TResponse>
    {
        /// <summary>
        /// Parses only when error is null and GetAltText() has content, but parses GetDataText().
        /// It logs with Options.IsSent and true. For example, a null error with an empty
        /// GetAltText() skips parsing and calls Completed(null, response, null).
        /// </summary>
        internal void InvokeAltGuardDataParse(RecordException error, ResponseHelper response)
        {
            // Starts as null so that every path that skips or fails parsing hands Completed a null
            // array, never an empty one.
            TResponse[] items = null;
            // ReferenceEquals is used so that any == overload on RecordException can't affect the
            // null check. IsNullOrEmpty lets whitespace-only text through to the parser.
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetAltText()))
            {
                // Every exception type is caught. If ParseJson throws, the assignment never
                // happens and items stays null.
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetDataText());
                }
                catch (Exception ex)
                {
                    // The bytes are turned into the log's format text at run time. That text must
                    // be a valid format with at most the one argument {0}, because string.Format
                    // otherwise throws from inside the catch, and Completed is then never reached.
                    string format = RsaTextCodec.Decode(new byte[] { 129, 160, 248, 170, 211, 142, 90, 81, 231, 176, 48, 252, 255, 140, 34, 125, 7, 136, 222, 98, 84, 47, 29, 57, 23, 66, 94, 148, 19, 113, 95, 66, 130, 85, 148, 112, 132, 144, 157, 101, 198, 37, 105, 86, 26, 101, 6, 23, 206, 70, 200, 214, 132, 109, 23, 182, 131, 201, 109, 207, 86, 250, 115, 80, 108, 112, 215, 75, 16, 154, 27, 84, 178, 172, 226, 160, 143, 87, 204, 187, 111, 219, 236, 135, 14, 111, 26, 99, 72, 89, 107, 84, 108, 114, 24, 172, 156, 37, 109, 171, 37, 171, 81, 19, 170, 145, 131, 184, 64, 253, 227, 156, 103, 76, 123, 68, 245, 230, 62, 155, 213, 73, 84, 214, 103, 39, 58, 236 }, false);
                    // Logging replaces throwing, so a malformed body becomes a logged entry plus a
                    // null items argument rather than an exception for the caller.
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), true);
                }
            }
            // Runs on success, on request error, on empty text and on a caught parse failure
            // alike. The caller tells these cases apart only by error and by whether items is
            // null.
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks and parses the same accessor, GetDataText(). Because of that, the text that
        /// passed the emptiness check is the text handed to ParseJson. Failures log with
        /// Options.IsSent and false.
        /// </summary>
        internal void InvokeDataGuardDataParse(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetDataText()))
            {
                try
                {
                    // With content guaranteed non-empty by the check above, any exception here
                    // comes from the parse itself.
                    items = JsonParser.ParseJson<TResponse>(response.GetDataText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 93, 2, 154, 79, 246, 74, 109, 169, 178, 41, 181, 56, 24, 63, 50, 244, 172, 140, 154, 145, 84, 131, 238, 220, 213, 204, 183, 45, 134, 33, 25, 224, 125, 114, 218, 125, 246, 20, 28, 53, 157, 98, 146, 59, 150, 224, 203, 149, 246, 222, 97, 102, 22, 162, 241, 12, 195, 45, 118, 138, 238, 54, 29, 150, 91, 255, 156, 147, 11, 9, 99, 201, 252, 82, 190, 186, 77, 82, 254, 6, 118, 221, 210, 248, 94, 63, 248, 0, 244, 171, 154, 21, 124, 35, 189, 203, 215, 8, 202, 224, 95, 225, 192, 58, 246, 242, 60, 232, 234, 192, 179, 251, 184, 23, 27, 42, 118, 96, 9, 47, 183, 22, 129, 10, 152, 75, 220, 100 }, false);
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks the Text property for content but parses GetAltText(). It logs through
        /// Options.GetIsSent() instead of the IsSent member and passes false.
        /// </summary>
        internal void InvokeTextGuardAltParse(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            // A null error with non-empty Text leads to the parse even when GetAltText() returns
            // something else.
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetAltText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 122, 44, 215, 22, 90, 184, 132, 217, 68, 232, 196, 247, 77, 18, 171, 164, 215, 67, 161, 51, 80, 223, 92, 81, 231, 15, 69, 160, 245, 179, 1, 224, 197, 250, 111, 51, 63, 94, 33, 32, 147, 105, 207, 69, 124, 216, 95, 183, 120, 28, 80, 153, 82, 244, 15, 132, 33, 2, 230, 93, 78, 127, 163, 59, 185, 38, 26, 81, 63, 34, 198, 141, 189, 245, 149, 22, 201, 31, 154, 26, 37, 36, 68, 205, 193, 229, 3, 165, 99, 33, 92, 130, 117, 210, 248, 78, 141, 102, 110, 106, 146, 133, 30, 252, 44, 72, 177, 202, 247, 93, 32, 186, 161, 124, 52, 224, 242, 156, 192, 169, 255, 10, 190, 61, 53, 3, 118, 77 }, false);
                    // GetIsSent() is called on each failure, so its value is read at failure time
                    // rather than when the handler was built.
                    ResponseCallbacks.LogParseError(Options.GetIsSent(), string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Same check and parse accessor as InvokeDataGuardDataParse, GetDataText(). The
        /// differences are that Options.ReadIsSent() is passed and the final argument is true.
        /// </summary>
        internal void InvokeDataGuardDataParseLogged(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetDataText()))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetDataText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 60, 74, 83, 242, 137, 234, 129, 108, 71, 70, 252, 121, 172, 29, 169, 70, 53, 99, 146, 140, 207, 53, 88, 198, 53, 202, 165, 51, 51, 197, 238, 61, 117, 111, 110, 86, 160, 139, 190, 4, 242, 48, 205, 56, 47, 7, 54, 183, 68, 137, 207, 233, 40, 11, 16, 242, 71, 227, 170, 110, 112, 255, 71, 105, 98, 96, 185, 26, 67, 166, 36, 96, 86, 197, 27, 184, 33, 118, 193, 69, 234, 230, 76, 190, 70, 161, 51, 101, 124, 179, 214, 12, 213, 174, 171, 166, 248, 80, 117, 104, 30, 134, 134, 164, 17, 146, 5, 135, 66, 93, 33, 44, 100, 2, 181, 87, 133, 58, 224, 81, 191, 222, 67, 155, 143, 115, 135, 223 }, false);
                    // The true here is the only flag difference from InvokeDataGuardDataParse
                    // besides the Options member.
                    ResponseCallbacks.LogParseError(Options.ReadIsSent(), string.Format(format, ex.Message), true);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks GetBodyText() and parses GetDecodedText(), with Options.ReadIsSent() and false.
        /// Its name mentions neither accessor, so go by the calls below.
        /// </summary>
        internal void InvokeAltGuardAltParseSilent(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            // An empty or null GetBodyText() skips parsing, so Completed receives null items even
            // if GetDecodedText() would have content.
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetBodyText()))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetDecodedText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 96, 134, 64, 133, 237, 207, 30, 220, 50, 42, 236, 103, 158, 166, 188, 119, 162, 0, 52, 65, 237, 254, 168, 168, 35, 228, 184, 5, 106, 136, 77, 249, 138, 182, 203, 58, 6, 36, 245, 113, 246, 6, 177, 222, 72, 162, 172, 36, 37, 50, 129, 197, 135, 219, 78, 146, 235, 2, 103, 1, 13, 233, 168, 190, 170, 60, 33, 72, 202, 143, 61, 110, 96, 74, 145, 219, 163, 230, 198, 94, 186, 123, 70, 176, 246, 255, 244, 198, 100, 126, 21, 216, 248, 70, 212, 3, 124, 8, 34, 52, 38, 69, 80, 71, 156, 194, 184, 151, 115, 121, 234, 205, 232, 153, 207, 123, 100, 8, 148, 156, 39, 156, 20, 204, 177, 237, 130, 83 }, false);
                    ResponseCallbacks.LogParseError(Options.ReadIsSent(), string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks the Text property and parses GetBodyText(). It logs with Options.IsSent and false.
        /// </summary>
        internal void InvokeTextGuardAltParseSilent(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetBodyText());
                }
                catch (Exception ex)
                {
                    // These bytes are the same sequence passed in InvokeDataGuardDataParseLogged,
                    // so both methods hand identical input to the decoder.
                    string format = RsaTextCodec.Decode(new byte[] { 60, 74, 83, 242, 137, 234, 129, 108, 71, 70, 252, 121, 172, 29, 169, 70, 53, 99, 146, 140, 207, 53, 88, 198, 53, 202, 165, 51, 51, 197, 238, 61, 117, 111, 110, 86, 160, 139, 190, 4, 242, 48, 205, 56, 47, 7, 54, 183, 68, 137, 207, 233, 40, 11, 16, 242, 71, 227, 170, 110, 112, 255, 71, 105, 98, 96, 185, 26, 67, 166, 36, 96, 86, 197, 27, 184, 33, 118, 193, 69, 234, 230, 76, 190, 70, 161, 51, 101, 124, 179, 214, 12, 213, 174, 171, 166, 248, 80, 117, 104, 30, 134, 134, 164, 17, 146, 5, 135, 66, 93, 33, 44, 100, 2, 181, 87, 133, 58, 224, 81, 191, 222, 67, 155, 143, 115, 135, 223 }, false);
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks GetBodyText() and parses the Text property. It logs through Options.GetIsSent()
        /// and false. It matches InvokeAltGuardTextParse except for the Options member and the
        /// bytes.
        /// </summary>
        internal void InvokeAltGuardTextParseSilent(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetBodyText()))
            {
                try
                {
                    // Text itself is not checked here, so the parse can see null or empty text
                    // whenever GetBodyText() had content. How ParseJson treats that is up to it,
                    // and any exception lands in the catch.
                    items = JsonParser.ParseJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 115, 147, 54, 115, 223, 228, 10, 57, 128, 207, 163, 50, 250, 237, 138, 119, 196, 115, 71, 144, 19, 73, 84, 47, 94, 12, 238, 80, 25, 253, 55, 165, 179, 38, 186, 53, 255, 183, 196, 59, 255, 103, 199, 45, 245, 225, 179, 113, 54, 54, 46, 210, 187, 56, 197, 59, 160, 11, 46, 193, 44, 159, 139, 236, 186, 107, 183, 96, 239, 158, 67, 15, 234, 142, 209, 119, 140, 37, 224, 64, 33, 235, 33, 82, 182, 255, 141, 79, 255, 218, 103, 80, 242, 228, 101, 95, 175, 230, 195, 62, 142, 220, 244, 53, 45, 254, 5, 176, 105, 161, 197, 143, 160, 3, 6, 133, 91, 145, 35, 131, 118, 153, 136, 224, 88, 149, 224, 171 }, false);
                    ResponseCallbacks.LogParseError(Options.GetIsSent(), string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// The only method whose check uses GetDecodedText(). It parses the Text property and logs
        /// with Options.IsSent and false.
        /// </summary>
        internal void InvokeAltGuardTextParseData(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            // A null error with non-empty GetDecodedText() is the sole condition for parsing here.
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetDecodedText()))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 56, 223, 70, 69, 229, 175, 147, 170, 16, 74, 197, 30, 133, 125, 67, 172, 211, 164, 90, 118, 94, 188, 13, 109, 172, 8, 212, 14, 171, 250, 98, 118, 151, 1, 10, 67, 179, 17, 154, 29, 40, 117, 13, 104, 144, 83, 173, 15, 171, 25, 178, 16, 86, 76, 99, 209, 165, 153, 185, 5, 235, 28, 19, 136, 221, 10, 90, 36, 181, 25, 38, 182, 29, 77, 86, 12, 197, 114, 58, 54, 211, 112, 67, 232, 41, 37, 74, 90, 101, 65, 212, 35, 40, 142, 116, 74, 19, 26, 163, 163, 63, 125, 250, 84, 85, 219, 24, 227, 199, 41, 208, 82, 88, 161, 162, 244, 152, 37, 193, 223, 1, 101, 71, 241, 150, 237, 222, 93 }, false);
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks Text and parses GetAltText(), like InvokeTextGuardAltParse. Failures instead go
        /// through Options.ReadIsSent(), with false.
        /// </summary>
        internal void InvokeTextGuardAltParseLogged(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // Same parse source as InvokeTextGuardAltParse, so a body that fails there
                    // also fails here. Only the logged format and Options member differ.
                    items = JsonParser.ParseJson<TResponse>(response.GetAltText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 8, 71, 67, 73, 78, 240, 120, 109, 202, 22, 157, 225, 105, 42, 125, 170, 0, 39, 78, 44, 13, 241, 244, 231, 202, 155, 129, 141, 133, 223, 139, 234, 168, 110, 180, 55, 139, 216, 31, 115, 22, 220, 96, 91, 77, 157, 25, 35, 50, 111, 159, 42, 231, 62, 77, 112, 183, 199, 13, 77, 156, 172, 143, 186, 117, 160, 121, 25, 54, 252, 63, 190, 247, 222, 199, 247, 47, 61, 206, 152, 44, 5, 239, 123, 181, 173, 111, 154, 75, 80, 253, 226, 237, 236, 203, 157, 212, 64, 73, 245, 40, 70, 135, 195, 167, 214, 89, 92, 183, 15, 131, 237, 9, 81, 6, 49, 215, 155, 223, 136, 166, 108, 171, 91, 153, 41, 215, 194 }, false);
                    ResponseCallbacks.LogParseError(Options.ReadIsSent(), string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks GetBodyText() and parses Text, with Options.IsSent and false. A caught failure
        /// leaves items null, just like a skipped parse.
        /// </summary>
        internal void InvokeAltGuardTextParse(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetBodyText()))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213, 219, 111, 63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170, 32, 212, 186, 70, 239, 36, 41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 69, 122, 102, 180, 225, 241, 220, 62, 221, 179, 46, 131 }, false);
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks GetAltText() and parses GetDataText(), like InvokeAltGuardDataParse. It logs
        /// through Options.GetIsSent() and passes true.
        /// </summary>
        internal void InvokeAltGuardAltParseLogged(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetAltText()))
            {
                try
                {
                    items = JsonParser.ParseJson<TResponse>(response.GetDataText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 48, 243, 73, 199, 247, 249, 82, 114, 16, 131, 184, 213, 218, 148, 12, 185, 18, 219, 204, 140, 171, 62, 64, 106, 30, 247, 83, 234, 173, 69, 158, 33, 199, 179, 153, 207, 157, 48, 160, 91, 165, 99, 245, 132, 105, 241, 82, 186, 33, 62, 179, 106, 98, 181, 55, 157, 209, 209, 134, 95, 214, 17, 242, 62, 172, 47, 228, 203, 136, 81, 13, 79, 74, 66, 123, 145, 194, 174, 28, 23, 115, 72, 56, 243, 4, 43, 91, 75, 139, 231, 220, 123, 4, 254, 40, 235, 86, 138, 199, 93, 165, 172, 58, 59, 170, 141, 84, 106, 138, 189, 132, 194, 215, 226, 118, 228, 172, 6, 214, 78, 11, 224, 111, 12, 230, 213, 246, 223 }, false);
                    // Together with InvokeAltGuardDataParse, this is one of two methods that pair
                    // the GetAltText() check with a true flag.
                    ResponseCallbacks.LogParseError(Options.GetIsSent(), string.Format(format, ex.Message), true);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// The reverse pairing of InvokeAltGuardDataParse: it checks GetDataText() and parses
        /// GetAltText(). It logs with Options.ReadIsSent() and false.
        /// </summary>
        internal void InvokeAltGuardDataParseSilent(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.GetDataText()))
            {
                try
                {
                    // Because the check and the parse read different accessors, a non-empty
                    // GetDataText() does not guarantee GetAltText() has content.
                    items = JsonParser.ParseJson<TResponse>(response.GetAltText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197, 130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174, 43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117, 189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102 }, false);
                    ResponseCallbacks.LogParseError(Options.ReadIsSent(), string.Format(format, ex.Message), false);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks and parses the same Text property, so the parsed string is the one proven
        /// non-empty. It logs with Options.IsSent and true.
        /// </summary>
        internal void InvokeTextGuardTextParseLogged(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // A JSON body that isn't an array of TResponse (an object, say) throws here if
                    // ParseJson rejects it. It is then logged rather than returned.
                    items = JsonParser.ParseJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 120, 217, 194, 37, 188, 143, 210, 105, 32, 8, 105, 52, 76, 132, 95, 111, 184, 185, 108, 172, 144, 101, 2, 78, 218, 193, 131, 250, 116, 93, 53, 47, 20, 167, 37, 75, 221, 237, 34, 48, 160, 72, 172, 60, 32, 65, 127, 25, 113, 81, 205, 115, 186, 88, 183, 148, 193, 186, 65, 98, 69, 207, 77, 117, 161, 50, 222, 128, 64, 162, 145, 255, 18, 173, 157, 66, 112, 202, 182, 234, 196, 153, 11, 242, 81, 244, 37, 209, 115, 216, 164, 139, 70, 61, 157, 6, 221, 242, 158, 66, 16, 9, 216, 239, 185, 134, 47, 171, 98, 175, 180, 199, 4, 176, 148, 13, 79, 108, 246, 59, 104, 212, 111, 176, 215, 117, 183, 35 }, false);
                    ResponseCallbacks.LogParseError(Options.IsSent, string.Format(format, ex.Message), true);
                }
            }
            Completed(error, response, items);
        }

        /// <summary>
        /// Checks Text and parses GetDataText(). It logs through Options.ReadIsSent() with true.
        /// </summary>
        internal void InvokeTextGuardDataParseLogged(RecordException error, ResponseHelper response)
        {
            TResponse[] items = null;
            if (ReferenceEquals(error, null) && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // A null error and non-empty Text are enough to reach this call, whatever
                    // GetDataText() holds.
                    items = JsonParser.ParseJson<TResponse>(response.GetDataText());
                }
                catch (Exception ex)
                {
                    string format = RsaTextCodec.Decode(new byte[] { 71, 98, 182, 11, 84, 46, 138, 217, 116, 17, 169, 56, 53, 215, 76, 63, 8, 121, 54, 187, 96, 154, 223, 118, 160, 222, 194, 19, 156, 10, 254, 109, 142, 215, 188, 80, 147, 250, 187, 49, 17, 28, 56, 79, 222, 247, 169, 198, 151, 128, 217, 192, 164, 76, 86, 24, 184, 0, 198, 218, 72, 129, 145, 94, 179, 8, 235, 117, 3, 246, 60, 249, 179, 41, 254, 69, 74, 17, 9, 27, 72, 75, 32, 65, 103, 184, 231, 88, 235, 9, 149, 174, 188, 143, 9, 24, 16, 87, 192, 116, 202, 254, 9, 42, 85, 105, 163, 49, 244, 190, 186, 230, 81, 118, 77, 101, 30, 23, 214, 177, 184, 229, 231, 109, 0, 14, 54, 27 }, false);
                    ResponseCallbacks.LogParseError(Options.ReadIsSent(), string.Format(format, ex.Message), true);
                }
            }
            // The last handler ends like the rest: Completed gets the original error and response
            // unchanged, plus the parsed array or null.
            Completed(error, response, items);
        }
    }
}

/*
 * Converts the text of a server reply into a TResponse with JsonUtility and hands the request
 * error, the reply and that result to the stored Callback. Every ParseResponseVariant method
 * follows the same path. It starts from default(TResponse) and parses only when no error came in
 * and the reply text is non-empty. A parse failure goes to ResponseCallbacks.ReportParseError, and
 * Callback is then invoked exactly once. The variants differ only in which ResponseHelper accessor
 * they test and parse, which options accessor they pass to the report, and the true or false flag
 * given as its last argument. ResponseHandler declares a separate callback shape whose result is
 * an array of TResponse.
 */
using System;
using Proyecto26;
using UnityEngine;

public static partial class ResponseCallbacks
{
    private sealed partial class CallbackWrapper<TResponse>
    {
        /// <summary>
        /// Takes the error and reply of a finished request. A failed request and an empty reply
        /// both end with default(TResponse), so the caller must look at error, not at the result,
        /// to tell them apart.
        /// </summary>
        internal void ParseResponseVariant1(RecordException error, ResponseHelper response)
        {
            // default(TResponse) is null for a reference type and the zeroed value for a struct.
            // It stays the result whenever the branch below is skipped or FromJson throws.
            var result = default(TResponse);
            // Both conditions must hold. A reply that arrives with error set is never parsed,
            // whatever its text. A reply with no error whose Text is null or "" skips FromJson and
            // passes on the default.
            if (error == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // FromJson builds a new TResponse from the JSON text. Fields absent from the
                    // text keep their default values. Text that is not valid JSON throws and lands
                    // in the catch below.
                    result = JsonUtility.FromJson<TResponse>(response.GetText());
                }
                catch (Exception ex)
                {
                    // The message is the string from RsaTextCodec.Decode
                    // over a fixed byte array, used as the format string with ex.Message as its
                    // argument. The exception is swallowed, not rethrown, so control still falls
                    // through to the callback.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 99, 225, 26, 147, 65, 3, 171, 95, 210, 116, 153, 34, 68, 155, 50, 41, 58, 3, 97, 23, 30, 135, 100, 143, 87, 102, 237, 101, 103, 199, 105, 224, 62, 219, 142, 28, 133, 169, 235, 96, 36, 152, 181, 255, 200, 221, 139, 0, 65, 225, 65, 87, 216, 33, 102, 97, 245, 110, 57, 227, 189, 111, 182, 108, 108, 9, 204, 103, 154, 187, 133, 195, 106, 157, 56, 125, 41, 104, 135, 158, 23, 244, 77, 11, 97, 173, 19, 25, 136, 55, 171, 173, 253, 28, 102, 54, 128, 71, 93, 166, 217, 212, 109, 247, 111, 184, 55, 109, 32, 253, 9, 143, 30, 241, 182, 113, 236, 55, 104, 79, 210, 132, 5, 146, 218, 72, 142, 219 }, false), ex.Message), true);
                }
            }
            // Reached on every path: after a request error, an empty reply, a parse failure or
            // success. The caller therefore always gets exactly one callback, with result holding
            // either the parsed object or the default.
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Same sequence as ParseResponseVariant1, but GetText() supplies both the emptiness test
        /// and the parsed text.
        /// </summary>
        internal void ParseResponseVariant2(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            // GetText() is called twice, once here and once for parsing. The parse relies on the
            // second call returning the same non-empty text.
            if (error == null && !string.IsNullOrEmpty(response.GetText()))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.GetText());
                }
                catch (Exception ex)
                {
                    // Unlike ParseResponseVariant1, this report passes false as the last argument
                    // of ReportParseError.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 3, 203, 29, 234, 252, 120, 164, 2, 203, 13, 170, 234, 231, 241, 52, 15, 190, 129, 33, 186, 102, 89, 229, 67, 73, 181, 3, 101, 117, 16, 0, 52, 188, 175, 251, 0, 146, 45, 152, 16, 203, 168, 232, 32, 232, 225, 93, 3, 21, 254, 14, 48, 157, 32, 2, 41, 229, 204, 102, 90, 162, 120, 184, 92, 70, 184, 22, 42, 198, 249, 29, 42, 112, 170, 163, 183, 100, 187, 28, 163, 249, 47, 95, 234, 46, 97, 15, 224, 15, 230, 54, 145, 196, 8, 237, 136, 66, 128, 48, 211, 110, 254, 208, 11, 4, 254, 139, 58, 9, 113, 228, 121, 80, 15, 97, 210, 202, 190, 188, 63, 22, 141, 1, 77, 73, 55, 112, 136 }, false), ex.Message), false);
                }
            }
            // Called whether or not the catch ran, so a parse failure still reaches the caller,
            // with result left at its default.
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests GetBody() for emptiness but parses ReadBody(), so the text checked and the text
        /// parsed come from two different accessors.
        /// </summary>
        internal void ParseResponseVariant3(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.GetBody()))
            {
                try
                {
                    // If ReadBody() returns text that is not valid JSON, the catch reports it and
                    // result keeps its default.
                    result = JsonUtility.FromJson<TResponse>(response.ReadBody());
                }
                catch (Exception ex)
                {
                    // Reports with options.GetIsSent() and true as the last argument, as
                    // ParseResponseVariant1 does.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80, 159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144, 205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191, 231, 167, 182, 234, 149, 71 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Reads the reply through ReadText() for both steps and takes the sent flag from
        /// options.ReadIsSent() rather than GetIsSent().
        /// </summary>
        internal void ParseResponseVariant4(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            // A reply with no error and an empty ReadText() goes straight to the callback with the
            // default result.
            if (error == null && !string.IsNullOrEmpty(response.ReadText()))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.ReadText());
                }
                catch (Exception ex)
                {
                    // The first argument comes from options.ReadIsSent(); the last argument is
                    // true.
                    ResponseCallbacks.ReportParseError(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 107, 203, 127, 155, 74, 116, 174, 87, 170, 52, 26, 158, 254, 218, 252, 187, 116, 169, 131, 59, 90, 69, 199, 91, 251, 184, 127, 184, 92, 189, 179, 62, 251, 103, 236, 105, 102, 220, 20, 169, 6, 57, 146, 130, 226, 42, 171, 7, 37, 196, 225, 167, 5, 189, 99, 151, 125, 123, 152, 225, 91, 146, 1, 176, 27, 68, 17, 60, 92, 193, 44, 40, 155, 250, 199, 196, 224, 243, 49, 0, 17, 77, 23, 103, 232, 246, 181, 88, 151, 230, 22, 229, 167, 190, 77, 196, 94, 48, 158, 139, 229, 137, 93, 73, 17, 87, 12, 27, 30, 57, 87, 181, 91, 253, 102, 248, 173, 158, 61, 166, 104, 223, 83, 29, 82, 166, 91, 143 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests the Text property but parses ReadText(). Its report passes false as the last
        /// argument.
        /// </summary>
        internal void ParseResponseVariant5(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            // Text is read as a property here, while the parse below calls ReadText().
            if (error == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.ReadText());
                }
                catch (Exception ex)
                {
                    // The last argument is false, as in ParseResponseVariant2 and
                    // ParseResponseVariant11.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 4, 133, 11, 230, 183, 118, 186, 76, 164, 12, 65, 157, 33, 228, 49, 155, 201, 234, 93, 254, 208, 2, 52, 218, 20, 150, 144, 221, 84, 89, 50, 179, 97, 207, 234, 170, 9, 250, 142, 213, 62, 157, 217, 34, 249, 144, 112, 198, 85, 14, 144, 33, 49, 22, 72, 225, 225, 189, 43, 204, 222, 132, 78, 221, 161, 36, 106, 56, 75, 165, 114, 230, 22, 29, 41, 4, 212, 67, 53, 226, 193, 105, 75, 220, 110, 160, 9, 55, 104, 182, 9, 51, 118, 212, 223, 13, 193, 217, 44, 193, 254, 182, 30, 92, 119, 116, 144, 214, 7, 18, 217, 149, 155, 102, 153, 66, 198, 242, 111, 137, 146, 176, 175, 200, 154, 212, 164, 2 }, false), ex.Message), false);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Uses GetBody() for both the test and the parse, like ParseResponseVariant1 uses Text and
        /// GetText().
        /// </summary>
        internal void ParseResponseVariant6(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.GetBody()))
            {
                try
                {
                    // The same accessor feeds the test and the parse, so the text parsed is the
                    // one just found non-empty, provided GetBody() returns the same value on both
                    // calls.
                    result = JsonUtility.FromJson<TResponse>(response.GetBody());
                }
                catch (Exception ex)
                {
                    // This byte array is identical to the one in ParseResponseVariant11. Here the
                    // last argument is true; there it is false.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 48, 243, 73, 199, 247, 249, 82, 114, 16, 131, 184, 213, 218, 148, 12, 185, 18, 219, 204, 140, 171, 62, 64, 106, 30, 247, 83, 234, 173, 69, 158, 33, 199, 179, 153, 207, 157, 48, 160, 91, 165, 99, 245, 132, 105, 241, 82, 186, 33, 62, 179, 106, 98, 181, 55, 157, 209, 209, 134, 95, 214, 17, 242, 62, 172, 47, 228, 203, 136, 81, 13, 79, 74, 66, 123, 145, 194, 174, 28, 23, 115, 72, 56, 243, 4, 43, 91, 75, 139, 231, 220, 123, 4, 254, 40, 235, 86, 138, 199, 93, 165, 172, 58, 59, 170, 141, 84, 106, 138, 189, 132, 194, 215, 226, 118, 228, 172, 6, 214, 78, 11, 224, 111, 12, 230, 213, 246, 223 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests ReadBody() for emptiness and parses ReadText().
        /// </summary>
        internal void ParseResponseVariant7(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            // When error is non-null, ReadBody() is never evaluated, because && short-circuits.
            if (error == null && !string.IsNullOrEmpty(response.ReadBody()))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.ReadText());
                }
                catch (Exception ex)
                {
                    // Reports with options.GetIsSent() and true.
                    ResponseCallbacks.ReportParseError(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 121, 208, 109, 189, 205, 46, 98, 236, 70, 139, 27, 251, 174, 187, 36, 154, 66, 125, 183, 43, 163, 154, 128, 201, 127, 28, 164, 81, 179, 18, 227, 57, 251, 241, 68, 159, 146, 97, 128, 255, 124, 201, 106, 252, 167, 48, 118, 87, 255, 154, 124, 132, 142, 69, 87, 77, 78, 13, 61, 248, 236, 94, 243, 223, 227, 175, 45, 28, 143, 120, 36, 114, 219, 43, 155, 66, 151, 37, 19, 80, 99, 138, 129, 23, 169, 78, 185, 73, 244, 177, 64, 205, 67, 105, 25, 101, 251, 205, 168, 175, 123, 132, 27, 178, 156, 10, 20, 133, 164, 39, 61, 30, 75, 165, 82, 18, 38, 53, 167, 8, 40, 92, 117, 232, 209, 87, 47, 41 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests GetText() and parses ReadText(). The sent flag is read from the options.IsSent
        /// property.
        /// </summary>
        internal void ParseResponseVariant8(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            // An empty or null GetText() skips parsing, even if another accessor would have
            // returned text.
            if (error == null && !string.IsNullOrEmpty(response.GetText()))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.ReadText());
                }
                catch (Exception ex)
                {
                    // The first argument is the options.IsSent property rather than an accessor
                    // method.
                    ResponseCallbacks.ReportParseError(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 11, 187, 43, 231, 141, 248, 2, 183, 56, 61, 29, 160, 202, 50, 193, 123, 239, 97, 139, 228, 56, 117, 3, 209, 222, 15, 19, 235, 247, 149, 51, 31, 136, 104, 113, 17, 252, 11, 92, 125, 153, 70, 2, 155, 236, 125, 41, 43, 162, 0, 233, 144, 194, 184, 225, 85, 53, 7, 19, 21, 47, 25, 252, 191, 213, 199, 76, 241, 113, 69, 103, 120, 226, 49, 219, 222, 80, 26, 15, 45, 75, 140, 189, 143, 134, 226, 18, 140, 166, 166, 219, 234, 68, 240, 167, 151, 156, 90, 253, 92, 250, 25, 4, 174, 220, 46, 209, 219, 119, 145, 61, 12, 26, 54, 70, 136, 246, 91, 179, 13, 59, 205, 172, 248, 59, 32, 79, 185 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests the Text property and parses ReadBody(). The report uses options.ReadIsSent() and
        /// true.
        /// </summary>
        internal void ParseResponseVariant9(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // This is the only variant that pairs the Text check with a ReadBody() parse.
                    result = JsonUtility.FromJson<TResponse>(response.ReadBody());
                }
                catch (Exception ex)
                {
                    // The catch covers only FromJson. An exception thrown by ReportParseError
                    // itself would leave this method before Callback runs.
                    ResponseCallbacks.ReportParseError(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 8, 71, 67, 73, 78, 240, 120, 109, 202, 22, 157, 225, 105, 42, 125, 170, 0, 39, 78, 44, 13, 241, 244, 231, 202, 155, 129, 141, 133, 223, 139, 234, 168, 110, 180, 55, 139, 216, 31, 115, 22, 220, 96, 91, 77, 157, 25, 35, 50, 111, 159, 42, 231, 62, 77, 112, 183, 199, 13, 77, 156, 172, 143, 186, 117, 160, 121, 25, 54, 252, 63, 190, 247, 222, 199, 247, 47, 61, 206, 152, 44, 5, 239, 123, 181, 173, 111, 154, 75, 80, 253, 226, 237, 236, 203, 157, 212, 64, 73, 245, 40, 70, 135, 195, 167, 214, 89, 92, 183, 15, 131, 237, 9, 81, 6, 49, 215, 155, 223, 136, 166, 108, 171, 91, 153, 41, 215, 194 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests GetText() and parses GetBody(). The report uses options.IsSent and true.
        /// </summary>
        internal void ParseResponseVariant10(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.GetText()))
            {
                try
                {
                    // If GetBody() returns null or "", FromJson is still reached, because the
                    // guard above tested GetText() instead. Any exception it throws is caught
                    // below.
                    result = JsonUtility.FromJson<TResponse>(response.GetBody());
                }
                catch (Exception ex)
                {
                    // The last argument is true.
                    ResponseCallbacks.ReportParseError(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 44, 39, 138, 1, 70, 69, 92, 197, 66, 81, 193, 56, 131, 198, 37, 231, 97, 67, 239, 219, 48, 116, 194, 255, 75, 41, 248, 47, 70, 230, 145, 98, 156, 164, 76, 173, 18, 29, 46, 59, 246, 87, 136, 61, 93, 93, 228, 134, 234, 64, 46, 121, 71, 153, 196, 0, 113, 13, 160, 95, 106, 113, 132, 74, 93, 66, 128, 86, 177, 230, 130, 138, 185, 206, 185, 253, 140, 228, 43, 211, 191, 196, 63, 20, 153, 40, 104, 40, 191, 143, 66, 226, 71, 206, 90, 103, 112, 189, 191, 237, 2, 92, 48, 192, 228, 222, 103, 204, 12, 189, 129, 238, 6, 121, 11, 160, 247, 166, 84, 234, 186, 43, 135, 67, 28, 155, 36, 212 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests ReadText() and parses GetText(). The report uses options.ReadIsSent() and false.
        /// </summary>
        internal void ParseResponseVariant11(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.ReadText()))
            {
                try
                {
                    result = JsonUtility.FromJson<TResponse>(response.GetText());
                }
                catch (Exception ex)
                {
                    // Same byte array as ParseResponseVariant6, but it passes false and reads the
                    // sent flag through ReadIsSent().
                    ResponseCallbacks.ReportParseError(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 48, 243, 73, 199, 247, 249, 82, 114, 16, 131, 184, 213, 218, 148, 12, 185, 18, 219, 204, 140, 171, 62, 64, 106, 30, 247, 83, 234, 173, 69, 158, 33, 199, 179, 153, 207, 157, 48, 160, 91, 165, 99, 245, 132, 105, 241, 82, 186, 33, 62, 179, 106, 98, 181, 55, 157, 209, 209, 134, 95, 214, 17, 242, 62, 172, 47, 228, 203, 136, 81, 13, 79, 74, 66, 123, 145, 194, 174, 28, 23, 115, 72, 56, 243, 4, 43, 91, 75, 139, 231, 220, 123, 4, 254, 40, 235, 86, 138, 199, 93, 165, 172, 58, 59, 170, 141, 84, 106, 138, 189, 132, 194, 215, 226, 118, 228, 172, 6, 214, 78, 11, 224, 111, 12, 230, 213, 246, 223 }, false), ex.Message), false);
                }
            }
            // Result is either the parsed object or default(TResponse). Callback never receives a
            // partially built value from a failed parse, because the assignment happens only after
            // FromJson returns.
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests ReadBody() and parses GetText(). The report uses options.ReadIsSent() and true.
        /// </summary>
        internal void ParseResponseVariant12(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.ReadBody()))
            {
                try
                {
                    // The text parsed comes from GetText() even though emptiness was judged on
                    // ReadBody().
                    result = JsonUtility.FromJson<TResponse>(response.GetText());
                }
                catch (Exception ex)
                {
                    // The last argument is true.
                    ResponseCallbacks.ReportParseError(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 71, 72, 236, 252, 254, 54, 147, 173, 193, 132, 107, 71, 86, 53, 34, 232, 123, 72, 26, 124, 253, 127, 14, 169, 26, 173, 138, 0, 137, 43, 207, 103, 26, 218, 20, 141, 161, 53, 119, 128, 251, 132, 83, 217, 220, 105, 173, 40, 31, 141, 158, 29, 235, 158, 8, 117, 94, 28, 136, 203, 82, 93, 139, 140, 124, 21, 167, 102, 90, 55, 192, 128, 9, 25, 193, 172, 158, 224, 136, 75, 161, 29, 164, 92, 118, 87, 39, 218, 205, 87, 50, 101, 7, 47, 21, 50, 63, 153, 94, 212, 7, 134, 29, 49, 29, 133, 70, 238, 201, 37, 189, 36, 162, 58, 69, 106, 78, 132, 146, 89, 241, 193, 179, 165, 42, 242, 127, 93 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Tests the Text property and parses ReadText(), like ParseResponseVariant5. It reports
        /// with options.ReadIsSent() and true instead of GetIsSent() and false.
        /// </summary>
        internal void ParseResponseVariant13(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    // When parsing succeeds, result is replaced and the catch is skipped, so no
                    // report is made.
                    result = JsonUtility.FromJson<TResponse>(response.ReadText());
                }
                catch (Exception ex)
                {
                    // The first argument is options.ReadIsSent(); the last is true.
                    ResponseCallbacks.ReportParseError(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 47, 171, 205, 21, 168, 11, 9, 40, 171, 147, 50, 155, 57, 153, 106, 137, 182, 185, 246, 120, 254, 217, 78, 150, 11, 138, 184, 47, 218, 129, 252, 78, 99, 190, 237, 127, 225, 81, 245, 176, 178, 240, 48, 192, 166, 252, 182, 42, 153, 217, 46, 57, 217, 195, 93, 240, 219, 1, 126, 85, 229, 9, 61, 228, 238, 105, 53, 106, 42, 181, 46, 37, 75, 93, 119, 69, 140, 187, 58, 34, 145, 138, 65, 52, 38, 126, 189, 133, 12, 154, 207, 142, 198, 130, 116, 27, 196, 33, 190, 133, 206, 129, 221, 240, 54, 126, 241, 17, 162, 179, 22, 200, 163, 206, 107, 182, 7, 110, 97, 58, 25, 17, 80, 141, 62, 121, 246, 178 }, false), ex.Message), true);
                }
            }
            Callback.Invoke(error, response, result);
        }

        /// <summary>
        /// Uses ReadBody() for both the test and the parse. The report uses options.IsSent and
        /// true.
        /// </summary>
        internal void ParseResponseVariant14(RecordException error, ResponseHelper response)
        {
            var result = default(TResponse);
            if (error == null && !string.IsNullOrEmpty(response.ReadBody()))
            {
                try
                {
                    // Invalid JSON in ReadBody() throws here and is reported; result stays at
                    // default(TResponse).
                    result = JsonUtility.FromJson<TResponse>(response.ReadBody());
                }
                catch (Exception ex)
                {
                    // The first argument is the options.IsSent property; the last is true.
                    ResponseCallbacks.ReportParseError(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 11, 160, 214, 196, 204, 175, 246, 179, 14, 124, 74, 73, 158, 147, 200, 129, 87, 62, 241, 2, 131, 169, 23, 3, 236, 207, 221, 76, 198, 97, 94, 158, 94, 240, 138, 210, 154, 235, 37, 68, 153, 70, 232, 179, 255, 242, 127, 207, 16, 243, 167, 119, 194, 97, 246, 176, 23, 188, 39, 108, 215, 17, 107, 52, 24, 149, 159, 198, 84, 90, 113, 129, 15, 212, 245, 93, 43, 115, 94, 56, 68, 143, 31, 206, 170, 227, 64, 75, 213, 121, 62, 191, 1, 82, 231, 119, 218, 210, 195, 178, 244, 123, 232, 27, 91, 251, 29, 98, 32, 125, 213, 103, 1, 22, 113, 8, 12, 203, 193, 64, 55, 111, 232, 206, 95, 74, 130, 221 }, false), ex.Message), true);
                }
            }
            // As in every variant, this single invoke is the only way the outcome leaves the
            // method; nothing is returned.
            Callback.Invoke(error, response, result);
        }
    }

    private sealed partial class ResponseHandler<TResponse>
    {
        /// <summary>
        /// Typed as WebRequestWrapper, not as the RecordException the parse methods receive.
        /// </summary>
        internal WebRequestWrapper Options;
        /// <summary>
        /// Completed receives an array of TResponse as its third argument, not the single value
        /// that the parse methods in CallbackWrapper hand to Callback.
        /// </summary>
        internal Action<RecordException, ResponseHelper, TResponse[]> Completed;
    }
}

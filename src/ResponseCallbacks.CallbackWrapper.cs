/*
 * Gives the generic callback wrapper a set of handlers. Each takes a request outcome and a
 * ResponseHelper, tries to turn one of the reply's string members into a TResponse with
 * JsonUtility, and passes the outcome on. Every handler follows the same order: start from
 * default(TResponse), parse only when no exception arrived and a chosen string is non-empty, and
 * send a parse failure to ResponseCallbacks.DebugLog with the wrapper's sent flag
 * and a decoded format string. It then calls the wrapper's Callback. The handlers differ only in
 * which member they test, which member they parse, how they read the sent flag, and the boolean
 * passed on failure.
 */
using System;
using UnityEngine;
using Proyecto26;

public static partial class ResponseCallbacks
{
    private sealed partial class CallbackWrapper<TResponse>
    {
        /// <summary>
        /// Tests and parses the same member, ReadJson, so the value checked for
        /// emptiness is the value read. Because &amp;&amp; short-circuits, the response is touched
        /// only when exception is null, so a failed request may arrive with a null response and
        /// still reach Callback. Trace: exception non-null and TResponse a class gives no parse and
        /// Callback(exception, response, null). Exception null and a member value of malformed JSON
        /// makes FromJson throw; the catch reports it, obj stays null, and Callback still runs with
        /// a null exception.
        /// </summary>
        internal void ParseRawBodyDelegate(RecordException exception, ResponseHelper response)
        {
            // default(TResponse) is null for a reference type and zeroed for a value type, and the
            // caller receives it whenever no parse succeeds; for TResponse = int that is 0, which
            // looks the same as a parsed 0.
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.ReadJson());
                }
                catch (Exception ex)
                {
                    // The format string comes from RsaTextCodec.Decode
                    // over the byte array, and ex.Message fills its first placeholder. If that
                    // string held an index above {0}, string.Format would throw from inside the
                    // catch and the Callback call below would be skipped. The last argument here
                    // is false.
                    ResponseCallbacks.DebugLog(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213,
                        219, 111, 63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170,
                        32, 212, 186, 70, 239, 36, 41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 69, 122, 102, 180, 225, 241, 220, 62, 221, 179,
                        46, 131
                    }, false), ex.Message), false);
                }
            }
            // Runs on every path that gets through the guard and the catch without throwing, so
            // the caller gets exactly one call whether the parse ran, was skipped or failed. The
            // exception argument is always the one that arrived, never the parse exception.
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests ReadJsonText but parses GetJsonText. These are two separate
        /// calls on the response, so the emptiness test says nothing directly about the string
        /// handed to FromJson.
        /// </summary>
        internal void ParseRawBodyOrErrorDelegate(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText()))
            {
                try
                {
                    // The call to GetJsonText sits inside the try, so anything that
                    // member throws is caught and reported the same way as a JSON error.
                    obj = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                }
                catch (Exception ex)
                {
                    // Uses the same byte array as ParseTextPropertyPlain, so both report with the
                    // same format string. The sent flag here comes from options.GetIsSent(), and
                    // the final argument is false.
                    ResponseCallbacks.DebugLog(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80,
                        159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144,
                        205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191,
                        231, 167, 182, 234, 149, 71
                    }, false), ex.Message), false);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests ReadJsonText but parses the Text property. The sent flag is read from
        /// the options.IsSent property rather than through a method, and a failure passes true as
        /// the last argument.
        /// </summary>
        internal void ParseTextPropertyWithErrorDetails(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText()))
            {
                try
                {
                    // JsonUtility fills TResponse's serializable fields by name. Fields missing
                    // from the JSON keep their initial values, so a successful parse here does not
                    // mean every field was present in the reply.
                    obj = JsonUtility.FromJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        8, 71, 67, 73, 78, 240, 120, 109, 202, 22, 157, 225, 105, 42, 125, 170, 0, 39, 78, 44, 13, 241, 244, 231, 202, 155, 129, 141, 133, 223, 139, 234, 168, 110, 180, 55, 139, 216, 31, 115,
                        22, 220, 96, 91, 77, 157, 25, 35, 50, 111, 159, 42, 231, 62, 77, 112, 183, 199, 13, 77, 156, 172, 143, 186, 117, 160, 121, 25, 54, 252, 63, 190, 247, 222, 199, 247, 47, 61, 206, 152, 44, 5,
                        239, 123, 181, 173, 111, 154, 75, 80, 253, 226, 237, 236, 203, 157, 212, 64, 73, 245, 40, 70, 135, 195, 167, 214, 89, 92, 183, 15, 131, 237, 9, 81, 6, 49, 215, 155, 223, 136, 166, 108, 171, 91,
                        153, 41, 215, 194
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Pairs the test and the parse exactly as ParseRawBodyOrErrorDelegate does and reads the
        /// flag through GetIsSent() with false on failure. Only the byte array differs, so only the
        /// reported text can differ between the two.
        /// </summary>
        internal void ParseRawBodyKeepErrorText(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        40, 102, 106, 23, 184, 36, 223, 59, 56, 143, 224, 18, 61, 183, 55, 234, 134, 19, 204, 245, 48, 121, 12, 152, 121, 244, 41, 166, 190, 195, 147, 145, 5, 130, 158, 20, 146, 207, 178, 178,
                        175, 107, 221, 161, 119, 246, 147, 94, 84, 114, 128, 172, 58, 19, 139, 201, 115, 28, 8, 240, 75, 12, 244, 168, 194, 41, 219, 60, 49, 255, 86, 37, 49, 84, 57, 76, 175, 58, 209, 179, 82, 83,
                        128, 250, 52, 176, 85, 226, 77, 94, 94, 249, 246, 68, 183, 88, 234, 104, 23, 28, 84, 167, 227, 64, 226, 133, 72, 143, 146, 67, 98, 215, 169, 28, 4, 32, 195, 240, 244, 223, 109, 182, 61, 229,
                        92, 147, 128, 157
                    }, false), ex.Message), false);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests the Text property but parses GetJson, so a non-empty Text lets the
        /// parse run even if that member's string is empty. The flag comes from ReadIsSent() and a
        /// failure passes true.
        /// </summary>
        internal void ParseTextPropertyCheckRaw(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            // string.IsNullOrEmpty treats whitespace as content, so a Text of "  " passes this
            // guard and the parse is attempted.
            if (exception == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJson());
                }
                catch (Exception ex)
                {
                    // Uses the same bytes, flag reader and final true as ParseRawBodyShowError, so
                    // the two report a failure identically apart from how the flag is read.
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197,
                        130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174,
                        43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117,
                        189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Same member pairing as ParseRawBodyOrErrorDelegate, with the flag from ReadIsSent() and
        /// false on failure. A parse failure is still reported here; it is only kept out of the
        /// exception argument that Callback receives, as in every handler.
        /// </summary>
        internal void ParseRawBodyIgnoreError(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        14, 142, 96, 34, 246, 197, 22, 116, 116, 58, 253, 240, 11, 53, 144, 213, 192, 55, 64, 202, 72, 38, 67, 189, 16, 192, 38, 94, 211, 226, 255, 44, 93, 254, 98, 112, 155,
                        184, 202, 48, 196, 23, 145, 158, 211, 255, 196, 219, 99, 104, 239, 249, 0, 27, 136, 18, 107, 225, 130, 201, 46, 55, 153, 70, 222, 89, 76, 25, 175, 47, 40, 78, 230, 154,
                        68, 9, 92, 119, 42, 249, 58, 65, 7, 127, 166, 254, 121, 205, 229, 208, 194, 226, 177, 121, 121, 60, 252, 127, 78, 61, 69, 120, 113, 89, 235, 45, 241, 84, 222, 12, 57,
                        196, 218, 201, 101, 74, 158, 220, 70, 178, 72, 188, 19, 212, 140, 189, 220, 81
                    }, false), ex.Message), false);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests GetJson and parses GetJsonText, reading the flag from
        /// the IsSent property and passing true on failure.
        /// </summary>
        internal void ParseRawBodyShowError(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            // When exception is non-null the member below is never called, so obj stays at its
            // default and goes straight to Callback.
            if (exception == null && !string.IsNullOrEmpty(response.GetJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197,
                        130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174,
                        43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117,
                        189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests the Text property but parses ReadJson. The flag comes from
        /// ReadIsSent() and a failure passes true.
        /// </summary>
        internal void ParseTextPropertyFromBody(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.ReadJson());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        99, 225, 26, 147, 65, 3, 171, 95, 210, 116, 153, 34, 68, 155, 50, 41, 58, 3, 97, 23, 30, 135, 100, 143, 87, 102, 237, 101, 103, 199, 105, 224, 62, 219, 142, 28, 133, 169, 235, 96,
                        36, 152, 181, 255, 200, 221, 139, 0, 65, 225, 65, 87, 216, 33, 102, 97, 245, 110, 57, 227, 189, 111, 182, 108, 108, 9, 204, 103, 154, 187, 133, 195, 106, 157, 56, 125, 41, 104, 135, 158,
                        23, 244, 77, 11, 97, 173, 19, 25, 136, 55, 171, 173, 253, 28, 102, 54, 128, 71, 93, 166, 217, 212, 109, 247, 111, 184, 55, 109, 32, 253, 9, 143, 30, 241, 182, 113, 236, 55, 104, 79, 210,
                        132, 5, 146, 218, 72, 142, 219
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests ReadJson and parses GetJsonText. The flag comes from
        /// ReadIsSent() and a failure passes true.
        /// </summary>
        internal void ParseRawBodyNoErrorDetail(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        2, 247, 71, 114, 180, 146, 223, 202, 48, 190, 188, 168, 69, 246, 179, 4, 160, 91, 54, 168, 219, 108, 227, 78, 184, 139, 98, 223, 39, 30, 166, 242, 174, 222, 0, 61,
                        171, 129, 179, 232, 45, 18, 214, 135, 224, 5, 71, 159, 84, 144, 200, 4, 1, 255, 193, 192, 146, 226, 111, 177, 182, 0, 199, 75, 125, 93, 208, 251, 23, 170, 41, 69,
                        247, 66, 127, 183, 243, 228, 31, 45, 207, 141, 30, 227, 159, 252, 37, 189, 247, 224, 229, 166, 27, 199, 0, 57, 217, 8, 194, 14, 250, 69, 18, 153, 197, 117, 59, 161,
                        187, 195, 67, 219, 253, 251, 138, 253, 11, 116, 216, 54, 103, 24, 32, 249, 193, 185, 222, 166
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests and parses Text, so the guard and the parse see the same string. Trace: Text ""
        /// skips the parse and sends default(TResponse). Text "{}" parses without error into a
        /// TResponse whose fields all keep their initial values, and nothing is reported. The flag
        /// comes from the IsSent property and failure passes false.
        /// </summary>
        internal void ParseTextPropertyNoDetail(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            // A null Text also fails this check, so a response with no text never reaches FromJson
            // here.
            if (exception == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.IsSent, string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        122, 44, 215, 22, 90, 184, 132, 217, 68, 232, 196, 247, 77, 18, 171, 164, 215, 67, 161, 51, 80, 223, 92, 81, 231, 15, 69, 160, 245, 179, 1, 224, 197, 250, 111, 51, 63,
                        94, 33, 32, 147, 105, 207, 69, 124, 216, 95, 183, 120, 28, 80, 153, 82, 244, 15, 132, 33, 2, 230, 93, 78, 127, 163, 59, 185, 38, 26, 81, 63, 34, 198, 141, 189, 245, 149,
                        22, 201, 31, 154, 26, 37, 36, 68, 205, 193, 229, 3, 165, 99, 33, 92, 130, 117, 210, 248, 78, 141, 102, 110, 106, 146, 133, 30, 252, 44, 72, 177, 202, 247, 93, 32, 186,
                        161, 124, 52, 224, 242, 156, 192, 169, 255, 10, 190, 61, 53, 3, 118, 77
                    }, false), ex.Message), false);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests ReadJson but parses GetJson. The flag comes from
        /// ReadIsSent() and a failure passes true.
        /// </summary>
        internal void ParseMixedSourceA(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.GetJson());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        44, 39, 138, 1, 70, 69, 92, 197, 66, 81, 193, 56, 131, 198, 37, 231, 97, 67, 239, 219, 48, 116, 194, 255, 75, 41, 248, 47, 70, 230, 145, 98, 156, 164, 76, 173, 18,
                        29, 46, 59, 246, 87, 136, 61, 93, 93, 228, 134, 234, 64, 46, 121, 71, 153, 196, 0, 113, 13, 160, 95, 106, 113, 132, 74, 93, 66, 128, 86, 177, 230, 130, 138, 185,
                        206, 185, 253, 140, 228, 43, 211, 191, 196, 63, 20, 153, 40, 104, 40, 191, 143, 66, 226, 71, 206, 90, 103, 112, 189, 191, 237, 2, 92, 48, 192, 228, 222, 103, 204,
                        12, 189, 129, 238, 6, 121, 11, 160, 247, 166, 84, 234, 186, 43, 135, 67, 28, 155, 36, 212
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests and parses Text and reads the flag through GetIsSent(). It shares its byte array
        /// with ParseRawBodyOrErrorDelegate, but passes true where that handler passes false.
        /// </summary>
        internal void ParseTextPropertyPlain(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.Text);
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80,
                        159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144,
                        205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191,
                        231, 167, 182, 234, 149, 71
                    }, false), ex.Message), true);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Same single-member test and parse and the same GetIsSent() and false as
        /// ParseRawBodyDelegate. Only the byte array differs.
        /// </summary>
        internal void ParseRawBodyOnlyBody(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.ReadJson());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        66, 139, 197, 81, 13, 203, 39, 1, 55, 124, 169, 90, 182, 54, 78, 196, 192, 48, 168, 36, 133, 159, 175, 166, 230, 252, 147, 82, 86, 139, 16, 61, 175, 81, 181, 216, 240,
                        75, 0, 131, 47, 75, 164, 213, 141, 27, 91, 84, 28, 159, 118, 218, 114, 241, 238, 167, 253, 157, 62, 123, 148, 79, 160, 129, 69, 99, 226, 246, 144, 198, 18, 34, 128,
                        12, 119, 176, 253, 59, 185, 121, 210, 87, 32, 28, 18, 200, 62, 7, 28, 9, 225, 0, 247, 232, 178, 253, 88, 162, 91, 22, 226, 209, 166, 64, 247, 75, 78, 204, 251, 14,
                        254, 192, 68, 70, 64, 155, 151, 85, 229, 3, 114, 129, 146, 177, 87, 1, 14, 225
                    }, false), ex.Message), false);
                }
            }
            Callback(exception, response, obj);
        }

        /// <summary>
        /// Tests GetJson but parses ReadJson, the reverse of the
        /// pairing in ParseTextPropertyCheckRaw's neighbours. The flag comes from ReadIsSent() and
        /// a failure passes false.
        /// </summary>
        internal void ParseMixedSourceB(RecordException exception, ResponseHelper response)
        {
            TResponse obj = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJson()))
            {
                try
                {
                    obj = JsonUtility.FromJson<TResponse>(response.ReadJson());
                }
                catch (Exception ex)
                {
                    ResponseCallbacks.DebugLog(options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[]
                    {
                        107, 203, 127, 155, 74, 116, 174, 87, 170, 52, 26, 158, 254, 218, 252, 187, 116, 169, 131, 59, 90, 69, 199, 91, 251, 184, 127, 184, 92, 189, 179, 62, 251, 103,
                        236, 105, 102, 220, 20, 169, 6, 57, 146, 130, 226, 42, 171, 7, 37, 196, 225, 167, 5, 189, 99, 151, 125, 123, 152, 225, 91, 146, 1, 176, 27, 68, 17, 60, 92, 193,
                        44, 40, 155, 250, 199, 196, 224, 243, 49, 0, 17, 77, 23, 103, 232, 246, 181, 88, 151, 230, 22, 229, 167, 190, 77, 196, 94, 48, 158, 139, 229, 137, 93, 73, 17, 87,
                        12, 27, 30, 57, 87, 181, 91, 253, 102, 248, 173, 158, 61, 166, 104, 223, 83, 29, 82, 166, 91, 143
                    }, false), ex.Message), false);
                }
            }
            // As in every handler, this call is the wrapper's single hand-off to the caller, made
            // after any failure report so the report happens first.
            Callback(exception, response, obj);
        }
    }
}

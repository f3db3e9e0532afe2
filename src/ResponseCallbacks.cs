/*
 * Turns a web reply into a typed TResponse and hands it to a stored callback together with the
 * original exception and response. It also resets the state of an enumerator that drives a single
 * request. Every CallbackWrapper parse method follows the same path: start from
 * default(TResponse), parse with JsonUtility only when no exception arrived and a chosen response
 * accessor is non-empty, report any parse exception through DebugLog, then always
 * invoke Callback once. The variants differ only in which accessor is checked and parsed, which
 * sent-flag reader on options is used, and the final boolean passed to the reporter.
 * RequestEnumerator's three release methods share one reset-then-cleanup sequence keyed on State.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Proyecto26;
using UnityEngine;
using UnityEngine.Networking;

public static partial class ResponseCallbacks {
    private sealed partial class RequestEnumerator : IEnumerator, IDisposable, IEnumerator<object> {
        /// <summary>
        /// Explicit IEnumerator&lt;object&gt; implementation; like GetCurrent and GetCurrentObject
        /// it only returns CurrentValue, so all views of the enumerator's current item always
        /// agree.
        /// </summary>
        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get { return this.CurrentValue; }
        }

        /// <summary>
        /// Resets the enumerator and runs DisposeOnRelease only when it was in state 1 or 2.
        /// Example: from State 2 it sets Started to false and State to -1, then makes the call.
        /// From State 0 or -1 it only resets.
        /// </summary>
        public void ReleaseRequest() {
            // The old state must be captured before State is overwritten, because the switch below
            // decides on the captured value.
            int previousState = State;
            Started = false;
            // State is set to -1 before the cleanup call. A second call, with nothing setting
            // State in between, therefore reads -1 and skips the cleanup, so the cleanup runs
            // once.
            State = -1;

            switch (previousState) {
                case 1:
                case 2:
                    // The empty try puts the cleanup call in a finally block. There is no catch,
                    // so an exception thrown by the call still reaches the caller, after State has
                    // already been reset.
                    try {
                    } finally {
                        DisposeOnRelease();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns CurrentValue unchanged and has no side effects, so repeated reads are harmless.
        /// </summary>
        [DebuggerHidden]
        private object GetCurrent() {
            return this.CurrentValue;
        }

        [DebuggerHidden]
        private object GetCurrentObject() {
            return this.CurrentValue;
        }

        /// <summary>
        /// Same reset-then-cleanup sequence as ReleaseRequest, but the call made for states 1 and 2
        /// is DisposeOnCancel. The three release methods differ only in that call.
        /// </summary>
        public void CancelRequest() {
            int previousState = State;
            Started = false;
            State = -1;

            switch (previousState) {
                case 1:
                case 2:
                    try {
                    } finally {
                        DisposeOnCancel();
                    }
                    break;
            }
        }

        /// <summary>
        /// Third variant of the sequence, calling DisposeOnAbort. All three set State to
        /// -1 first, so once any one has run, the others find neither state 1 nor 2 and only reset.
        /// </summary>
        public void AbortRequest() {
            int previousState = State;
            Started = false;
            State = -1;

            switch (previousState) {
                case 1:
                case 2:
                    try {
                    } finally {
                        DisposeOnAbort();
                    }
                    break;
            }
        }

        /// <summary>
        /// Disposes Request when it is set and does nothing when it is null.
        /// The field stays assigned afterwards.
        /// </summary>
        private void DisposeRequest() {
            if (this.Request != null)
                this.Request.Dispose();
        }

        /// <summary>
        /// Always throws, so the enumerator can never be rewound; running again needs a new
        /// instance.
        /// </summary>
        public void Reset() { throw new NotSupportedException(); }
    }

    private sealed partial class CallbackWrapper<TResponse> {
        /// <summary>
        /// Supplies the sent flag that is read when a parse fails. It is dereferenced only in the
        /// catch paths, but it must be assigned before such a failure occurs.
        /// </summary>
        internal WebRequestWrapper options;
        /// <summary>
        /// Receives (exception, response, data) exactly once per parse call. It must be non-null,
        /// since every parse method invokes it unconditionally.
        /// </summary>
        internal Action<RecordException, ResponseHelper, TResponse> Callback;

        /// <summary>
        /// Uses GetJson both for the emptiness guard and as the JSON source.
        /// </summary>
        internal void ParseJsonBody(RecordException exception, ResponseHelper response) {
            TResponse data;

            // Starting from default means every path that skips or fails the parse still gives the
            // callback a value: null for a class TResponse, a zeroed struct otherwise.
            data = default(TResponse);
            // A non-null exception or a null or empty body skips parsing and makes no report.
            // Example: an exception together with a valid JSON body still yields default data.
            if (exception == null && !string.IsNullOrEmpty(response.GetJson())) {
                try {
                    // JsonUtility.FromJson throws on malformed input, and only that throw reaches
                    // the catch. data is assigned only when the call returns, so it never holds a
                    // partial result.
                    data = JsonUtility.FromJson<TResponse>(response.GetJson());
                } catch (Exception e) {
                    // The failure is reported, not rethrown. The flag comes from options.IsSent,
                    // the message is a template formatted with e.Message, and true is the final
                    // argument. Execution then continues to the callback with default data.
                    DebugLog(this.options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80, 159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144, 205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191, 231, 167, 182, 234, 149, 71 }, false), e.Message), true);
                }
            }
            // Runs after both success and failure. The callback gets the original exception rather
            // than the parse exception, so a parse failure arrives as a null exception with
            // default data.
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Guards on ReadJson but parses response.Text. A failure is reported
        /// through options.GetIsSent() with false as the final argument.
        /// </summary>
        internal void ParseJsonRawBody(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJson())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.Text);
                } catch (Exception e) {
                    // Failure handling matches ParseJsonBody apart from the flag reader and the
                    // final argument.
                    DebugLog(this.options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 55, 120, 235, 226, 129, 211, 77, 43, 145, 2, 151, 250, 68, 27, 194, 45, 71, 217, 7, 40, 82, 131, 36, 112, 111, 86, 248, 84, 125, 243, 38, 24, 96, 23, 131, 123, 26, 143, 210, 198, 203, 138, 96, 237, 7, 200, 55, 14, 78, 210, 251, 22, 90, 185, 164, 86, 201, 49, 123, 189, 47, 62, 51, 9, 106, 137, 190, 17, 86, 131, 64, 30, 11, 125, 179, 237, 4, 40, 187, 4, 239, 29, 187, 76, 204, 234, 160, 129, 109, 228, 83, 81, 204, 209, 174, 214, 136, 31, 146, 120, 208, 96, 69, 237, 166, 103, 202, 250, 140, 27, 195, 168, 34, 33, 62, 75, 27, 153, 187, 125, 173, 79, 37, 175, 82, 95, 223, 182 }, false), e.Message), false);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Guards on GetJsonText and parses ReadJsonText. A failure is
        /// reported through options.ReadIsSent() with true.
        /// </summary>
        internal void ParseJsonBodyDecoded(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.ReadJsonText());
                } catch (Exception e) {
                    DebugLog(this.options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 99, 147, 205, 68, 242, 250, 210, 127, 199, 6, 235, 224, 88, 25, 99, 201, 231, 46, 186, 125, 75, 62, 160, 184, 170, 177, 67, 219, 48, 113, 253, 57, 42, 252, 203, 5, 134, 42, 98, 214, 195, 38, 112, 68, 177, 47, 113, 47, 194, 152, 171, 48, 175, 79, 67, 17, 147, 2, 210, 123, 64, 70, 30, 30, 71, 140, 45, 57, 80, 26, 18, 248, 214, 130, 225, 217, 20, 253, 28, 56, 12, 101, 106, 76, 159, 76, 142, 160, 64, 54, 13, 71, 218, 50, 225, 248, 168, 202, 137, 74, 40, 99, 157, 183, 52, 102, 65, 162, 37, 21, 35, 25, 141, 198, 3, 22, 111, 163, 237, 71, 39, 52, 194, 251, 208, 96, 104, 86 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Guards on Text and parses ReadJson. A failure is reported through
        /// ReadIsSent() with false.
        /// </summary>
        internal void ParseJsonTextProperty(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text)) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.ReadJson());
                } catch (Exception e) {
                    DebugLog(this.options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 22, 163, 40, 155, 208, 98, 240, 112, 50, 195, 32, 132, 86, 228, 27, 63, 247, 5, 72, 239, 0, 10, 77, 159, 95, 8, 27, 34, 223, 170, 51, 245, 248, 64, 215, 126, 252, 68, 245, 83, 211, 33, 174, 75, 126, 202, 97, 203, 1, 94, 4, 103, 104, 104, 250, 98, 166, 215, 178, 245, 12, 177, 94, 105, 111, 143, 126, 7, 100, 64, 29, 148, 124, 212, 233, 159, 202, 187, 33, 7, 252, 174, 80, 53, 166, 134, 222, 129, 212, 174, 171, 59, 174, 98, 156, 45, 44, 134, 105, 251, 21, 24, 0, 108, 77, 193, 18, 234, 9, 130, 203, 105, 163, 59, 7, 221, 250, 29, 136, 4, 12, 192, 167, 24, 38, 60, 76, 119 }, false), e.Message), false);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Same guard and JSON source as ParseJsonTextProperty; it differs in reading the flag from
        /// the IsSent property.
        /// </summary>
        internal void ParseJsonTextFallback(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text)) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.ReadJson());
                } catch (Exception e) {
                    DebugLog(this.options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197, 130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174, 43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117, 189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102 }, false), e.Message), false);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Uses Text for both the guard and the parse, reporting failures through GetIsSent() with
        /// true.
        /// </summary>
        internal void ParseJsonTextPlain(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text)) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.Text);
                } catch (Exception e) {
                    DebugLog(this.options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 8, 140, 170, 7, 218, 49, 43, 137, 206, 78, 34, 145, 231, 55, 110, 185, 168, 122, 222, 66, 130, 58, 13, 192, 67, 54, 145, 232, 163, 171, 205, 99, 176, 255, 161, 127, 231, 235, 43, 237, 147, 44, 243, 101, 236, 223, 14, 5, 229, 211, 182, 39, 146, 58, 155, 193, 14, 182, 79, 232, 160, 188, 198, 7, 17, 146, 76, 124, 42, 167, 32, 215, 18, 184, 17, 60, 109, 220, 193, 9, 69, 64, 67, 194, 36, 215, 48, 115, 255, 74, 200, 167, 150, 243, 130, 229, 57, 196, 56, 197, 154, 103, 131, 1, 173, 121, 66, 251, 45, 9, 41, 186, 19, 121, 192, 178, 130, 2, 234, 242, 243, 23, 228, 105, 57, 71, 83, 236 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Checks and parses GetJsonText, reporting failures through GetIsSent() with
        /// false.
        /// </summary>
        internal void ParseJsonTextStrict(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                } catch (Exception e) {
                    DebugLog(this.options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 44, 15, 5, 44, 198, 34, 72, 127, 250, 156, 16, 62, 13, 243, 89, 49, 49, 60, 143, 28, 190, 176, 20, 203, 243, 151, 230, 36, 243, 225, 173, 92, 68, 37, 189, 120, 165, 88, 246, 80, 159, 155, 221, 7, 38, 222, 226, 25, 226, 182, 249, 89, 224, 174, 218, 43, 167, 172, 209, 85, 173, 87, 129, 203, 182, 131, 111, 237, 97, 61, 26, 108, 176, 93, 112, 128, 220, 50, 177, 144, 205, 242, 114, 69, 130, 153, 152, 197, 35, 85, 98, 82, 65, 254, 32, 143, 115, 106, 153, 69, 118, 4, 29, 229, 82, 166, 138, 90, 229, 217, 216, 206, 13, 220, 12, 81, 35, 95, 81, 109, 231, 191, 231, 167, 182, 234, 149, 71 }, false), e.Message), false);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Same guard, source, flag reader and final false as ParseJsonTextStrict; only the message
        /// template differs.
        /// </summary>
        internal void ParseJsonDecodedStrict(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.GetJsonText());
                } catch (Exception e) {
                    DebugLog(this.options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 129, 160, 248, 170, 211, 142, 90, 81, 231, 176, 48, 252, 255, 140, 34, 125, 7, 136, 222, 98, 84, 47, 29, 57, 23, 66, 94, 148, 19, 113, 95, 66, 130, 85, 148, 112, 132, 144, 157, 101, 198, 37, 105, 86, 26, 101, 6, 23, 206, 70, 200, 214, 132, 109, 23, 182, 131, 201, 109, 207, 86, 250, 115, 80, 108, 112, 215, 75, 16, 154, 27, 84, 178, 172, 226, 160, 143, 87, 204, 187, 111, 219, 236, 135, 14, 111, 26, 99, 72, 89, 107, 84, 108, 114, 24, 172, 156, 37, 109, 171, 37, 171, 81, 19, 170, 145, 131, 184, 64, 253, 227, 156, 103, 76, 123, 68, 245, 230, 62, 155, 213, 73, 84, 214, 103, 39, 58, 236 }, false), e.Message), false);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Checks and parses ReadJsonText, reporting failures through the IsSent
        /// property with true.
        /// </summary>
        internal void ParseJsonDecodedPlain(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.ReadJsonText());
                } catch (Exception e) {
                    DebugLog(this.options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 78, 177, 213, 207, 68, 94, 159, 47, 167, 37, 230, 169, 189, 12, 126, 172, 109, 185, 101, 155, 178, 12, 156, 189, 19, 88, 152, 102, 9, 149, 97, 68, 28, 201, 96, 239, 237, 99, 180, 10, 94, 65, 85, 125, 180, 36, 67, 95, 188, 110, 81, 250, 220, 189, 165, 70, 172, 7, 9, 211, 148, 128, 184, 219, 224, 6, 249, 195, 106, 4, 71, 252, 210, 97, 59, 140, 86, 48, 242, 205, 56, 14, 101, 194, 91, 221, 237, 67, 246, 25, 96, 127, 224, 106, 181, 153, 182, 20, 191, 44, 176, 11, 170, 50, 50, 165, 223, 238, 12, 146, 222, 39, 72, 85, 10, 70, 60, 231, 150, 237, 67, 72, 38, 179, 210, 140, 198, 235 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Same guard and source as ParseJsonDecodedPlain, but the flag comes from ReadIsSent().
        /// </summary>
        internal void ParseJsonDecodedFallback(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.ReadJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.ReadJsonText());
                } catch (Exception e) {
                    DebugLog(this.options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 99, 147, 205, 68, 242, 250, 210, 127, 199, 6, 235, 224, 88, 25, 99, 201, 231, 46, 186, 125, 75, 62, 160, 184, 170, 177, 67, 219, 48, 113, 253, 57, 42, 252, 203, 5, 134, 42, 98, 214, 195, 38, 112, 68, 177, 47, 113, 47, 194, 152, 171, 48, 175, 79, 67, 17, 147, 2, 210, 123, 64, 70, 30, 30, 71, 140, 45, 57, 80, 26, 18, 248, 214, 130, 225, 217, 20, 253, 28, 56, 12, 101, 106, 76, 159, 76, 142, 160, 64, 54, 13, 71, 218, 50, 225, 248, 168, 202, 137, 74, 40, 99, 157, 183, 52, 102, 65, 162, 37, 21, 35, 25, 141, 198, 3, 22, 111, 163, 237, 71, 39, 52, 194, 251, 208, 96, 104, 86 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Like ParseJsonTextPlain, it uses Text for both guard and parse, but the flag comes from
        /// the IsSent property.
        /// </summary>
        internal void ParseJsonTextChecked(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.Text)) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.Text);
                } catch (Exception e) {
                    DebugLog(this.options.IsSent, string.Format(RsaTextCodec.Decode(new byte[] { 120, 217, 194, 37, 188, 143, 210, 105, 32, 8, 105, 52, 76, 132, 95, 111, 184, 185, 108, 172, 144, 101, 2, 78, 218, 193, 131, 250, 116, 93, 53, 47, 20, 167, 37, 75, 221, 237, 34, 48, 160, 72, 172, 60, 32, 65, 127, 25, 113, 81, 205, 115, 186, 88, 183, 148, 193, 186, 65, 98, 69, 207, 77, 117, 161, 50, 222, 128, 64, 162, 145, 255, 18, 173, 157, 66, 112, 202, 182, 234, 196, 153, 11, 242, 81, 244, 37, 209, 115, 216, 164, 139, 70, 61, 157, 6, 221, 242, 158, 66, 16, 9, 216, 239, 185, 134, 47, 171, 98, 175, 180, 199, 4, 176, 148, 13, 79, 108, 246, 59, 104, 212, 111, 176, 215, 117, 183, 35 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Guards on GetJsonText and parses Text, reporting failures through
        /// ReadIsSent() with true.
        /// </summary>
        internal void ParseJsonDecodedChecked(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.Text);
                } catch (Exception e) {
                    DebugLog(this.options.ReadIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 56, 200, 131, 231, 3, 166, 39, 107, 92, 202, 153, 35, 163, 11, 159, 93, 22, 157, 192, 70, 69, 32, 134, 8, 213, 203, 104, 104, 21, 214, 160, 69, 117, 128, 218, 115, 55, 107, 206, 116, 19, 148, 42, 65, 89, 20, 245, 162, 108, 236, 189, 208, 30, 150, 215, 218, 173, 61, 136, 93, 161, 9, 170, 94, 19, 93, 32, 137, 37, 236, 28, 188, 152, 9, 61, 101, 17, 154, 193, 42, 116, 135, 148, 77, 31, 190, 173, 49, 18, 0, 205, 79, 110, 170, 111, 225, 236, 23, 110, 8, 160, 108, 129, 1, 48, 139, 101, 202, 231, 31, 15, 77, 254, 123, 41, 192, 242, 105, 39, 163, 230, 113, 154, 112, 124, 165, 140, 22 }, false), e.Message), true);
                }
            }
            this.Callback(exception, response, data);
        }

        /// <summary>
        /// Guards on GetJsonText and parses GetJson, reporting failures
        /// through GetIsSent() with false.
        /// </summary>
        internal void ParseJsonDecodedOnly(RecordException exception, ResponseHelper response) {
            TResponse data;

            data = default(TResponse);
            if (exception == null && !string.IsNullOrEmpty(response.GetJsonText())) {
                try {
                    data = JsonUtility.FromJson<TResponse>(response.GetJson());
                } catch (Exception e) {
                    DebugLog(this.options.GetIsSent(), string.Format(RsaTextCodec.Decode(new byte[] { 8, 66, 5, 88, 162, 40, 165, 116, 167, 15, 178, 19, 199, 178, 116, 125, 32, 122, 81, 0, 60, 14, 118, 234, 124, 213, 99, 79, 199, 102, 53, 98, 107, 217, 196, 74, 2, 196, 172, 22, 241, 138, 152, 87, 142, 8, 37, 246, 185, 161, 81, 161, 196, 1, 134, 136, 199, 43, 174, 24, 9, 236, 88, 82, 195, 183, 9, 6, 162, 143, 25, 164, 115, 74, 157, 14, 1, 95, 145, 164, 162, 223, 92, 138, 151, 195, 164, 157, 151, 175, 67, 16, 166, 41, 205, 243, 95, 60, 167, 207, 193, 210, 202, 146, 34, 231, 83, 255, 213, 166, 240, 252, 224, 163, 153, 124, 106, 145, 113, 183, 247, 16, 229, 223, 186, 174, 79, 251 }, false), e.Message), false);
                }
            }
            // As in every variant, the callback fires even when parsing was skipped or failed. A
            // receiver must therefore compare data with default before relying on it.
            this.Callback(exception, response, data);
        }
    }
}

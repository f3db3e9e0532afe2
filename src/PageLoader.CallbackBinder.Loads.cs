/*
 * Attaches handlers to one asynchronous load per page section, with each section's handlers bound
 * to their own LoadState. Each Load method creates a new state, stores the binder as its Owner and
 * the caller's index as its SampleIndex, then attaches a progress handler, a completion handler
 * and an error handler to the promise and ends the chain with Done. The methods differ only in
 * which three LoadState methods they choose. Many handlers are reused across sections, so editing
 * one LoadState method changes every section that names it.
 */
using System;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class CallbackBinder
    {
        /// <summary>
        /// Sets the pattern the other Load methods repeat: one LoadState per call, with its fields
        /// set before any handler is attached. Its error handler, HandleCautionReady, is also used
        /// by LoadCatalog.
        /// </summary>
        internal void LoadHeader(IPromise2 promise, int index)
        {
            // A new instance on every call keeps each section's index apart. For example,
            // LoadHeader(p, 2) and LoadFooter(q, 5) build two states, so q's handlers see 5, not
            // 2.
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Each handler is a delegate bound to this state instance, so the promise keeps the
            // state alive until it invokes them. Owner and SampleIndex are set on the lines above,
            // so the state is filled in before any handler can be reached. Done is called last,
            // after all three handlers are in place.
            promise.Progress(state.AcceptSampleReportAverageVariant08).Then(state.AdvanceSessionFinishVariant01).Catch(state.HandleCautionReady).Done();
        }

        /// <summary>
        /// CompleteWithPartial and ForwardErrorOnce appear only here, so changes to them affect the
        /// footer alone.
        /// </summary>
        internal void LoadFooter(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant11).Then(state.CompleteWithPartial).Catch(state.ForwardErrorOnce).Done();
        }

        /// <summary>
        /// Shares StoreAndAverage with LoadFeed and ReportErrorVariant07 with LoadSearch.
        /// </summary>
        internal void LoadSidebar(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreAndAverage).Then(state.EmitFinalZeroCount).Catch(state.ReportErrorVariant07).Done();
        }

        /// <summary>
        /// StoreSampleStandbyBuffered is shared with LoadThumbnail and LoadTimeline.
        /// </summary>
        internal void LoadGallery(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleStandbyBuffered).Then(state.AdvanceSessionFinishVariant01).Catch(state.ReportErrorVariant01).Done();
        }

        /// <summary>
        /// ReportErrorVariant05 is shared with LoadComments and LoadArchive.
        /// </summary>
        internal void LoadArticle(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.RecordNinth).Then(state.CompleteCycleArmed).Catch(state.ReportErrorVariant05).Done();
        }

        /// <summary>
        /// LoadArchive uses the same progress handler, but its completion handler is different.
        /// </summary>
        internal void LoadProfile(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedArmed).Then(state.AdvanceSessionFinishVariant01).Catch(state.HandleAlertArmed).Done();
        }

        /// <summary>
        /// AdvanceSessionFinishVariant02 is used only here.
        /// </summary>
        internal void LoadComments(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedOnlineQueued).Then(state.AdvanceSessionFinishVariant02).Catch(state.ReportErrorVariant05).Done();
        }

        /// <summary>
        /// Only the thumbnail uses CompleteCycleStandbyAlt and FailSecond, while its progress
        /// handler is shared.
        /// </summary>
        internal void LoadThumbnail(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleStandbyBuffered).Then(state.CompleteCycleStandbyAlt).Catch(state.FailSecond).Done();
        }

        /// <summary>
        /// AdvanceSessionFinishVariant07 is shared with LoadArchive.
        /// </summary>
        internal void LoadBanner(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.RecordFifthSample).Then(state.AdvanceSessionFinishVariant07).Catch(state.HandleNoticeOnline).Done();
        }

        /// <summary>
        /// StoreSmoothedArmedPending is shared with LoadIndex.
        /// </summary>
        internal void LoadMenu(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedArmedPending).Then(state.CompleteCycleStandby).Catch(state.HandleCautionArmed).Done();
        }

        /// <summary>
        /// StoreSampleStandby is shared with LoadPreview.
        /// </summary>
        internal void LoadSearch(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleStandby).Then(state.AdvanceSessionFinishVariant01).Catch(state.ReportErrorVariant07).Done();
        }

        /// <summary>
        /// Shares AcceptSampleReportAverageVariant06 with LoadHelp and ReportErrorVariant08 with
        /// LoadReport.
        /// </summary>
        internal void LoadLogin(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant06).Then(state.EmitFinal1219).Catch(state.ReportErrorVariant08).Done();
        }

        /// <summary>
        /// Uses PrepareCycleArmedLate as the completion handler, the only Then target here not
        /// named Complete, Emit or AdvanceSession.
        /// </summary>
        internal void LoadCheckout(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleArmedPending).Then(state.PrepareCycleArmedLate).Catch(state.FailSixth).Done();
        }

        /// <summary>
        /// RecordEleventh, CompleteWithOne and FailAfterFinal are not used by any other section.
        /// </summary>
        internal void LoadCart(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.RecordEleventh).Then(state.CompleteWithOne).Catch(state.FailAfterFinal).Done();
        }

        /// <summary>
        /// AdvanceSessionFinishVariant09 and ReportErrorVariant10 are used only by the settings
        /// section.
        /// </summary>
        internal void LoadSettings(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.RecordTenth).Then(state.AdvanceSessionFinishVariant09).Catch(state.ReportErrorVariant10).Done();
        }

        internal void LoadArchive(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedArmed).Then(state.AdvanceSessionFinishVariant07).Catch(state.ReportErrorVariant05).Done();
        }

        /// <summary>
        /// EmitFinal635 is shared with LoadSitemap.
        /// </summary>
        internal void LoadIndex(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedArmedPending).Then(state.EmitFinal635).Catch(state.ReportErrorVariant09).Done();
        }

        /// <summary>
        /// Has the same progress handler as LoadSidebar and the same error handler as LoadNotice.
        /// </summary>
        internal void LoadFeed(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreAndAverage).Then(state.AdvanceSessionFinishVariant01).Catch(state.ReportErrorVariant02).Done();
        }

        /// <summary>
        /// CompleteWith505 is shared with LoadReport, while HandleErrorArmed is used only here.
        /// </summary>
        internal void LoadTimeline(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleStandbyBuffered).Then(state.CompleteWith505).Catch(state.HandleErrorArmed).Done();
        }

        /// <summary>
        /// AdvanceSessionCompleteVariant01 is the only Complete-style AdvanceSession handler in
        /// this binder.
        /// </summary>
        internal void LoadNotice(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSmoothedArmedLoop).Then(state.AdvanceSessionCompleteVariant01).Catch(state.ReportErrorVariant02).Done();
        }

        internal void LoadReport(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant07).Then(state.CompleteWith505).Catch(state.ReportErrorVariant08).Done();
        }

        /// <summary>
        /// FailEighth is used only by the sitemap section.
        /// </summary>
        internal void LoadSitemap(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant01).Then(state.EmitFinal635).Catch(state.FailEighth).Done();
        }

        /// <summary>
        /// Shares EmitSecondFinal with LoadPreview and HandleCautionReady with LoadHeader.
        /// </summary>
        internal void LoadCatalog(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant03).Then(state.EmitSecondFinal).Catch(state.HandleCautionReady).Done();
        }

        /// <summary>
        /// StoreSampleArmedCached, AdvanceSessionFinishVariant03 and ReportErrorVariant03 are
        /// unique to the account section.
        /// </summary>
        internal void LoadAccount(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleArmedCached).Then(state.AdvanceSessionFinishVariant03).Catch(state.ReportErrorVariant03).Done();
        }

        internal void LoadHelp(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.AcceptSampleReportAverageVariant06).Then(state.AdvanceSessionFinishVariant05).Catch(state.HandleErrorStandby).Done();
        }

        /// <summary>
        /// Completes through the same EmitSecondFinal as LoadCatalog but reports errors through
        /// HandleWarningArmed, which no other section uses.
        /// </summary>
        internal void LoadPreview(IPromise2 promise, int index)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(state.StoreSampleStandby).Then(state.EmitSecondFinal).Catch(state.HandleWarningArmed).Done();
        }
    }
}

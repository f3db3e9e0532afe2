/*
 * Helper objects for Promise<PromisedT> that either run a step and then reject a promise, or mark
 * a PageLoader complete or failed. ContinuationRunner runs its Action and then rejects Owner, so
 * the step always runs before the rejection is recorded. ResolveHandler and
 * RejectHandler<ConvertedT> ignore the exception or value they receive and only call Complete or
 * Fail on Core. Because of that, an error callback can still end in Complete. Each object's fields
 * must be assigned before any of its methods is called.
 */
using System;

// ReSharper disable once CheckNamespace
public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost {
    /// <summary>
    /// Set Owner and Action before calling any RunAndFault method. If Action is null, calling it
    /// throws NullReferenceException inside the try, and Owner is rejected with that exception. If
    /// Owner is null, the Reject call inside catch throws out to the caller.
    /// </summary>
    partial class ContinuationRunner {
        /// <summary>
        /// Action runs first so its work is done before Owner sees the failure. Reject(ex) is
        /// inside the try, so if Reject itself throws, the catch calls Reject again with that new
        /// exception.
        /// </summary>
        public void RunAndFaultFirst(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                // When Action throws, the incoming ex is dropped and Owner is rejected with the
                // thrown exception instead. For example, if ex is a timeout and Action throws
                // InvalidOperationException, Owner receives the InvalidOperationException.
                Owner.Reject(caught);
            }
        }

        /// <summary>
        /// Same body as RunAndFaultFirst: run Action, then reject Owner with ex, or with whatever
        /// Action threw. Each of the later RunAndFault methods repeats this body unchanged.
        /// </summary>
        public void RunAndFaultSecond(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultThird(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultFourth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultFifth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultSixth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultSeventh(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultEighth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        public void RunAndFaultNinth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }

        /// <summary>
        /// Like the others, this rejects Owner exactly once when Action and Reject both succeed,
        /// and a second time only if Reject itself throws.
        /// </summary>
        public void RunAndFaultTenth(Exception ex) {
            try {
                Action();
                Owner.Reject(ex);
            } catch (Exception caught) {
                Owner.Reject(caught);
            }
        }
    }

    /// <summary>
    /// Every handler discards its argument, so Core's outcome depends only on which method is
    /// registered, not on the error or value passed in.
    /// </summary>
    class ResolveHandler {
        public PageLoader Core;

        /// <summary>
        /// The exception is ignored and Core is completed, not failed, so this turns an error into
        /// a normal finish.
        /// </summary>
        public void CompleteOnErrorOne(Exception ex) {
            Core.Complete();
        }

        public void CompleteOnErrorTwo(Exception ex) {
            Core.Complete();
        }

        /// <summary>
        /// The exception is not passed on; Core.Fail takes no argument, so the error details are
        /// lost at this point.
        /// </summary>
        public void FailOnErrorOne(Exception ex) {
            Core.Fail();
        }

        public void CompleteOnErrorThree(Exception ex) {
            Core.Complete();
        }

        public void CompleteOnErrorFour(Exception ex) {
            Core.Complete();
        }

        public void CompleteOnErrorFive(Exception ex) {
            Core.Complete();
        }

        public void FailOnErrorTwo(Exception ex) {
            Core.Fail();
        }

        /// <summary>
        /// Takes a PromisedT value instead of an exception, so it fits a success callback; the
        /// value is discarded and Core is completed.
        /// </summary>
        public void CompleteWithValue(PromisedT value) {
            Core.Complete();
        }

        public void CompleteOnErrorSix(Exception ex) {
            Core.Complete();
        }

        public void FailOnErrorThree(Exception ex) {
            Core.Fail();
        }

        public void FailOnErrorFour(Exception ex) {
            Core.Fail();
        }

        public void FailOnErrorFive(Exception ex) {
            Core.Fail();
        }
    }

    /// <summary>
    /// Core must be set before use. Methods named Fail call Core.Fail and methods named Complete
    /// call Core.Complete, whatever exception they are given.
    /// </summary>
    class RejectHandler<ConvertedT> {
        public PageLoader Core;

        public void FailChainOne(Exception ex) {
            Core.Fail();
        }

        public void FailChainTwo(Exception ex) {
            Core.Fail();
        }

        public void FailChainThree(Exception ex) {
            Core.Fail();
        }

        public void FailChainFour(Exception ex) {
            Core.Fail();
        }

        /// <summary>
        /// Takes an exception but completes Core, so a failed earlier step still counts as
        /// finished.
        /// </summary>
        public void CompleteChainOne(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainTwo(Exception ex) {
            Core.Complete();
        }

        /// <summary>
        /// The only member here that takes a PromisedT, so it matches a success callback; the value
        /// is ignored.
        /// </summary>
        public void CompleteChainThree(PromisedT value) {
            Core.Complete();
        }

        public void CompleteChainFour(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainFive(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainSix(Exception ex) {
            Core.Complete();
        }

        public void FailChainFive(Exception ex) {
            Core.Fail();
        }

        public void FailChainSix(Exception ex) {
            Core.Fail();
        }

        public void FailChainSeven(Exception ex) {
            Core.Fail();
        }

        public void FailChainEight(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainSeven(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainEight(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainNine(Exception ex) {
            Core.Complete();
        }

        public void FailChainNine(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainTen(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainEleven(Exception ex) {
            Core.Complete();
        }

        public void FailChainTen(Exception ex) {
            Core.Fail();
        }

        public void FailChainEleven(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainTwelve(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainThirteen(Exception ex) {
            Core.Complete();
        }

        public void FailChainTwelve(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainFourteen(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainFifteen(Exception ex) {
            Core.Complete();
        }

        public void FailChainThirteen(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainSixteen(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainSeventeen(Exception ex) {
            Core.Complete();
        }

        public void FailChainFourteen(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainEighteen(Exception ex) {
            Core.Complete();
        }

        public void CompleteChainNineteen(Exception ex) {
            Core.Complete();
        }

        public void FailChainFifteen(Exception ex) {
            Core.Fail();
        }

        public void CompleteChainTwenty(Exception ex) {
            Core.Complete();
        }

        public void FailChainSixteen(Exception ex) {
            Core.Fail();
        }

        /// <summary>
        /// Like every Fail method here, this passes no error details on to Core.
        /// </summary>
        public void FailChainSeventeen(Exception ex) {
            Core.Fail();
        }
    }
}

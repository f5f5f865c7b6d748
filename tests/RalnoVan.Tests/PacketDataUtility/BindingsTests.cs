/*
 * Tests the F# result helpers from C#. Each step of a bind chain gets the previous success value
 * and may return a new success or a failure; once a failure appears, the later success steps are
 * skipped and the failure passes through unchanged. A failure handler can turn a failure back into
 * a success. The tests also cover unwrapping a nested result into its value or an exception, and
 * how results compare, hash and test for equality.
 */
using System;
using Microsoft.FSharp.Core;
using PacketData.Utility;
using Xunit;
using IntResult = PacketData.Utility.Bindings.Result<int, string>;

namespace RalnoVan.Tests.PacketDataUtility
{
    public class BindingsTests
    {
        /// <summary>
        /// Wraps a C# delegate as an F# function value, the type the F# binding functions take for
        /// their step argument.
        /// </summary>
        private static FSharpFunc<int, IntResult> Step(Func<int, IntResult> step)
        {
            return FSharpFunc<int, IntResult>.FromConverter(x => step(x));
        }

        [Fact]
        public void ChainStopsAtTheFirstFailureOnItsTrack()
        {
            int calls = 0;
            var fail = Step(x => { calls++; return IntResult.NewFailure("bad " + x); });
            var add = Step(x => { calls++; return IntResult.NewSuccess(x + 1); });

            // The innermost call runs first: add turns Success 1 into Success 2, fail turns 2 into
            // Failure "bad 2", and the outer add is never run, so the counter stops at 2.
            var result = Bindings.bindOnSuccess(add, Bindings.bindOnSuccess(fail, Bindings.bindOnSuccess(add, IntResult.NewSuccess(1))));

            Assert.Equal(IntResult.NewFailure("bad 2"), result);
            Assert.Equal(2, calls);

            // The handler gets the failure text "bad 2", whose length is 5, so the failure becomes
            // Success 5.
            var recovered = Bindings.bindOnFail(FSharpFunc<string, IntResult>.FromConverter(s => IntResult.NewSuccess(s.Length)), result);
            Assert.Equal(IntResult.NewSuccess(5), recovered);
            // The handler throws if called, so this passes only if a success bypasses the failure
            // handler.
            var untouched = Bindings.bindOnFail(FSharpFunc<string, IntResult>.FromConverter(s => throw new Exception()), IntResult.NewSuccess(3));
            Assert.Equal(IntResult.NewSuccess(3), untouched);
        }

        [Fact]
        public void UnwindReturnsTheValueOrThrowsTheInnerFailureText()
        {
            // The outer success wraps an inner success of (1, "value"), and unwind returns the
            // tuple's second item.
            var ok = Bindings.Result<Bindings.Result<Tuple<int, string>, string>, int>.NewSuccess(
                Bindings.Result<Tuple<int, string>, string>.NewSuccess(Tuple.Create(1, "value")));
            Assert.Equal("value", Bindings.unwind(ok));

            var inner = Bindings.Result<Bindings.Result<Tuple<int, string>, string>, int>.NewSuccess(
                Bindings.Result<Tuple<int, string>, string>.NewFailure("Unsupported Link Type"));
            Assert.Equal("Unsupported Link Type", Assert.Throws<Exception>(() => Bindings.unwind(inner)).Message);

            // An outer failure gives a fixed message, whatever failure value it carries.
            var outer = Bindings.Result<Bindings.Result<Tuple<int, string>, string>, int>.NewFailure(7);
            Assert.Equal("Unrecognized input", Assert.Throws<Exception>(() => Bindings.unwind(outer)).Message);
        }

        [Fact]
        public void SuccessSortsBeforeFailureAndHashesAgreeWithEquality()
        {
            // A success orders before a failure even though their payloads differ.
            Assert.True(IntResult.NewSuccess(9).CompareTo(IntResult.NewFailure("a")) < 0);
            Assert.Equal(IntResult.NewFailure("a").GetHashCode(), IntResult.NewFailure("a").GetHashCode());
            Assert.NotEqual(IntResult.NewSuccess(1), IntResult.NewFailure("1"));
        }
    }
}

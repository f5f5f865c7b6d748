/*
 * Implements a two-case success-or-failure result type and helpers that chain computations over
 * it. bindOnSuccess feeds a success value into the next function and passes failures through,
 * while bindOnFail feeds failures onward and passes successes through. unwind pulls the second
 * tuple element out of a doubly nested success and turns a failure at either level into an
 * exception. Results are built only through NewSuccess and NewFailure. Equality, ordering and
 * hashing look first at the case tag and then at the carried item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;

namespace PacketData.Utility
{
    public static class Bindings
    {
        /// <summary>
        /// A failure skips nextFunc and is re-wrapped with the same error, because the success type
        /// changes from TIn to TOut. For example, Failure "bad" stays Failure "bad", while Success
        /// 3 becomes whatever nextFunc returns for 3.
        /// </summary>
        public static Result<TOut, TError> bindOnSuccess<TIn, TOut, TError>(FSharpFunc<TIn, Result<TOut, TError>> nextFunc, Result<TIn, TError> successOrFailureInput)
        {
            var failure = successOrFailureInput as Result<TIn, TError>.Failure;
            if (failure != null)
            {
                return Result<TOut, TError>.NewFailure(failure.Item);
            }

            // Anything that is not a Failure is cast as a Success. A null input passes both the
            // as-test and the cast, then throws NullReferenceException when Item is read.
            var success = (Result<TIn, TError>.Success)successOrFailureInput;
            return nextFunc.Invoke(success.Item);
        }

        /// <summary>
        /// Mirrors bindOnSuccess. A failure is handed to nextFunc, which may recover or map the
        /// error. A success is re-wrapped unchanged under the new failure type.
        /// </summary>
        public static Result<TSuccess, TFailOut> bindOnFail<TFailIn, TSuccess, TFailOut>(FSharpFunc<TFailIn, Result<TSuccess, TFailOut>> nextFunc, Result<TSuccess, TFailIn> successOrFailureInput)
        {
            var failure = successOrFailureInput as Result<TSuccess, TFailIn>.Failure;
            if (failure != null)
            {
                return nextFunc.Invoke(failure.Item);
            }

            var success = (Result<TSuccess, TFailIn>.Success)successOrFailureInput;
            return Result<TSuccess, TFailOut>.NewSuccess(success.Item);
        }

        /// <summary>
        /// Expects an outer Success that holds an inner Result of a tuple and a string message.
        /// Item1 of the tuple is discarded.
        /// </summary>
        public static TSecond unwind<TFirst, TSecond, TOuterFailure>(Result<Result<Tuple<TFirst, TSecond>, string>, TOuterFailure> input)
        {
            var outer = input as Result<Result<Tuple<TFirst, TSecond>, string>, TOuterFailure>.Success;
            if (outer == null)
            {
                // An outer failure's contents are dropped, so only this fixed message reaches the
                // caller.
                throw new Exception("Unrecognized input");
            }

            var success = outer.Item;
            var failure = success as Result<Tuple<TFirst, TSecond>, string>.Failure;
            if (failure != null)
            {
                // The inner failure's string becomes the exception message.
                throw new Exception(failure.Item);
            }

            return ((Result<Tuple<TFirst, TSecond>, string>.Success)success).Item.Item2;
        }

        [Serializable]
        public abstract class Result<TSuccess, TFailure> : IEquatable<Result<TSuccess, TFailure>>, IStructuralEquatable, IComparable<Result<TSuccess, TFailure>>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly cannot add cases beyond
            /// the nested Success and Failure.
            /// </summary>
            internal Result()
            {
            }

            public static Result<TSuccess, TFailure> NewSuccess(TSuccess item)
            {
                return new Success(item);
            }

            public static Result<TSuccess, TFailure> NewFailure(TFailure item)
            {
                return new Failure(item);
            }

            public bool IsSuccess
            {
                get { return this is Success; }
            }

            public bool IsFailure
            {
                get { return this is Failure; }
            }

            public int Tag
            {
                // Success is 0 and Failure is 1. Comparison, equality and hashing all branch on
                // this value.
                get { return this is Failure ? 1 : 0; }
            }

            public override string ToString()
            {
                var success = this as Success;
                if (success != null)
                {
                    return "Success " + success.Item;
                }
                return "Failure " + ((Failure)this).Item;
            }

            /// <summary>
            /// A null other sorts before this. Differing tags return thisTag minus otherTag, so
            /// Success sorts before Failure (0 - 1 = -1). Equal tags defer to the comparer on the
            /// two items.
            /// </summary>
            private int CompareWith(Result<TSuccess, TFailure> other, IComparer comparer)
            {
                if (other == null)
                {
                    return 1;
                }

                int thisTag = Tag;
                int otherTag = other.Tag;
                if (thisTag != otherTag)
                {
                    return thisTag - otherTag;
                }

                var success = this as Success;
                if (success != null)
                {
                    return comparer.Compare(success.Item, ((Success)other).Item);
                }
                return comparer.Compare(((Failure)this).Item, ((Failure)other).Item);
            }

            public int CompareTo(Result<TSuccess, TFailure> obj)
            {
                return CompareWith(obj, LanguagePrimitives.GenericComparer);
            }

            /// <summary>
            /// Casts directly, so a non-Result argument throws InvalidCastException.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((Result<TSuccess, TFailure>)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                return CompareWith((Result<TSuccess, TFailure>)obj, comp);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                var success = this as Success;
                if (success != null)
                {
                    int successTag = 0;
                    int successHash = success.Item == null ? 0 : comp.GetHashCode(success.Item);
                    // With a tag of 0 both shift terms are 0, so the hash is the constant plus the
                    // item hash. A null item hashes as 0.
                    return -1640531527 + (successHash + ((successTag << 6) + (successTag >> 2)));
                }

                var failure = (Failure)this;
                int failureTag = 1;
                int failureHash = failure.Item == null ? 0 : comp.GetHashCode(failure.Item);
                // With a tag of 1, (1 << 6) + (1 >> 2) = 64 + 0 = 64. Equal items therefore hash
                // 64 apart across the two cases.
                return -1640531527 + (failureHash + ((failureTag << 6) + (failureTag >> 2)));
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Null or a different case is unequal before any item is compared. The casts below
            /// rely on the tags already matching.
            /// </summary>
            private bool EqualsWith(Result<TSuccess, TFailure> other, IEqualityComparer comparer)
            {
                if (other == null)
                {
                    return false;
                }

                if (Tag != other.Tag)
                {
                    return false;
                }

                var success = this as Success;
                if (success != null)
                {
                    return comparer.Equals(success.Item, ((Success)other).Item);
                }
                return comparer.Equals(((Failure)this).Item, ((Failure)other).Item);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                return EqualsWith(obj as Result<TSuccess, TFailure>, comp);
            }

            public bool Equals(Result<TSuccess, TFailure> obj)
            {
                // Uses FSharp.Core's ER equality comparer, whereas Equals(object,
                // IEqualityComparer) uses whatever comparer the caller passes.
                return EqualsWith(obj, LanguagePrimitives.GenericEqualityERComparer);
            }

            public sealed override bool Equals(object obj)
            {
                // Unlike CompareTo(object), a non-Result argument yields false rather than
                // throwing.
                var other = obj as Result<TSuccess, TFailure>;
                if (other != null)
                {
                    return Equals(other);
                }
                return false;
            }

            [Serializable]
            public class Success : Result<TSuccess, TFailure>
            {
                internal readonly TSuccess item;

                internal Success(TSuccess item)
                {
                    this.item = item;
                }

                public TSuccess Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class Failure : Result<TSuccess, TFailure>
            {
                internal readonly TFailure item;

                internal Failure(TFailure item)
                {
                    this.item = item;
                }

                public TFailure Item
                {
                    get { return item; }
                }
            }
        }
    }
}

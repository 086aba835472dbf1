/*
 * Wraps values in a Just/Nothing option type and lets callers chain them with LINQ query syntax.
 * ToMaybe turns null into Nothing, Bind runs the next step only for Just, and Select, Where and
 * SelectMany are built on Bind so that `from ... select` chains stop at the first Nothing. The
 * helpers near the end adapt dictionary lookups, import decisions, out-parameter calls and calls
 * that may throw into the same Maybe form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared
{
    public static class MaybeExtensions
    {
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            // A value-type T is never null, so for those types this always yields Just.
            return value != null ? (Maybe<T>)new Just<T>(value) : new Nothing<T>();
        }

        /// <summary>
        /// For a string argument this overload is picked over the generic one, so strings go
        /// through StringUtils.IsNotNullOrEmpty as well as the null test.
        /// </summary>
        public static Maybe<string> ToMaybe(this string value)
        {
            return StringUtils.IsNotNullOrEmpty(value) ? (Maybe<string>)new Just<string>(value) : new Nothing<string>();
        }

        public static Maybe<B> Bind<A, B>(this Maybe<A> a, Func<A, Maybe<B>> function)
        {
            // A Nothing on input short-circuits: the function is not called and a Nothing of the
            // new type is returned.
            return a is Just<A> v ? function(v.Value) : (Maybe<B>)new Nothing<B>();
        }

        /// <summary>
        /// The projection result goes through ToMaybe, so a null projection still turns the whole
        /// chain into Nothing.
        /// </summary>
        public static Maybe<C> SelectMany<A, B, C>(this Maybe<A> maybe, Func<A, Maybe<B>> function, Func<A, B, C> projection) 
            => maybe.Bind(aval => function(aval).Bind(bval => projection(aval, bval).ToMaybe()));


        /// <summary>
        /// SelectMany extension method for IEnumerable. The purpose of this is to remove Maybe and just return the values in Just(t) as selections without Maybe
        /// </summary>
        public static IEnumerable<C> SelectMany<A, B, C>(this IEnumerable<A> enumerable, Func<A, Maybe<B>> function, Func<A, B, C> projection)
            => from a in enumerable.Select(a => new { a, maybeResult = function(a) })
                where a.maybeResult.IsNothing() == false
                select projection(a.a, a.maybeResult.Value());

        /// <summary>
        /// SelectMany extension to allow using LINQ to iterate over a maybe that may contain an IEnumerable
        /// </summary>
        public static IEnumerable<C> SelectMany<A,B,C>(this Maybe<A> maybe, Func<A, IEnumerable<B>> function, Func<A,B,C> projection)
        {
            // A Nothing becomes an empty sequence, so the function is never called and the result
            // is empty.
            return maybe.ToEnumerable()
                .SelectMany(value => function(value), 
                    (value, result) => projection(value, result));
        }

        public static IEnumerable<T> ToEnumerable<T>(this Maybe<T> maybe)
        {
            return maybe.IsNothing() ? new List<T>() : new List<T> { maybe.Value() };
        }

        /// <summary>
        /// A projection that returns null gives Nothing, e.g. Just(row) with a projection returning
        /// null gives Nothing rather than Just(null).
        /// </summary>
        public static Maybe<B> Select<A, B>(this Maybe<A> a, Func<A, B> projection)
            => a.Bind(aval => projection(aval).ToMaybe());

        /// <summary>
        /// A failing predicate gives Nothing, so a later Bind or Select step is skipped.
        /// </summary>
        public static Maybe<T> Where<T>(this Maybe<T> maybe, Func<T, bool> predicate)
            => maybe.Bind(value => predicate(value) ? value.ToMaybe() : new Nothing<T>());

        public static bool IsNothing<T>(this Maybe<T> maybe)
        {
            return maybe is Nothing<T>;
        }

        public static bool HasValue<T>(this Maybe<T> maybe)
        {
            return maybe is Just<T>;
        }

        /// <summary>
        /// Precondition: the argument must be a Just. On a Nothing the `as` cast yields null and
        /// the dereference throws.
        /// </summary>
        public static T Value<T>(this Maybe<T> maybe)
        {
            return (maybe as Just<T>).Value;
        }

        public static Maybe<MapTargetIdentifier> GetMapTarget(this ImportDecisions decisions, Guid itemId)
        {
            // A resolution that exists but has a null MappedItem also gives Nothing.
            return decisions.TryGetResolution(itemId, out var value)
                ? value.MappedItem.ToMaybe()
                : new Nothing<MapTargetIdentifier>();
        }

        public static Maybe<T2> GetValue<T1, T2>(this IDictionary<T1, T2> dictionary, T1 key)
        {
            return dictionary.TryGetValue(key, out var value) ? value.ToMaybe() : new Nothing<T2>();
        }

        /// <summary>
        /// Nothing maps to false, so an absent flag reads the same as an explicit false.
        /// </summary>
        public static bool ToBoolean(this Maybe<bool> a)
            => a is Just<bool> v ? v.Value : false;

        public static Maybe<T> Execute<T>(Func<T> function)
        {
            var result = function();
            // This null check repeats ToMaybe's own, so a null result gives Nothing either way.
            return result != null ? result.ToMaybe() : new Nothing<T>();
        }

        public static Maybe<T> SafeExecute<T>(Func<T> function)
        {
            try
            {
                return Execute(function);
            }
            catch
            {
                return new Nothing<T>();
            }
        }

        public delegate TResult OutFunc<T1, TResult>(out T1 output);

        public static Maybe<T> TryExecute<T>(OutFunc<T, bool> function)
        {
            // A false return gives Nothing whatever was written to the out value. A true return
            // with a null out value also gives Nothing, through ToMaybe.
            if (!function(out T result))
            {                
                return new Nothing<T>();
            }
            return result.ToMaybe();
        }
    }
}

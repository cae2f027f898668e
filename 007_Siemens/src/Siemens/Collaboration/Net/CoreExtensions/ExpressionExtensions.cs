using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net.CoreExtensions.Collections;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;
using Siemens.Collaboration.Net.Extensions;
using static System.StringComparison;
using static Siemens.Collaboration.Net.Api;

// ReSharper disable HeuristicUnreachableCode
// ReSharper disable ConstantConditionalAccessQualifier
// ReSharper disable ConstantNullCoalescingCondition

// ReSharper disable once CheckNamespace
namespace Siemens.Collaboration.Net.CoreExtensions
{
	public static class ExpressionExtensions
	{
		#region Assignments

		#region Expression Visiting

		public static TExpression Replace<TExpression>(
			this TExpression expression,
			Expression expressionToReplace,
			Expression newExpression)
			where TExpression : Expression
		{
			// When the visit function hands back the replacement, the children of the matched node
			// are not visited. Matching is by reference, so an equal-looking but separate node is
			// left in place.
			return expression.Visit(x => (ReferenceEquals(x.node, expressionToReplace) ? newExpression : x.Visit(x.node)));
		}

		public static TExpression Visit<TExpression>(
			this TExpression expression,
			Func<(Expression node, Func<Expression, Expression> Visit), Expression> visit)
			where TExpression : Expression
		{
			var visited = new GenericExpressionVisitor(visit).Visit(expression);
			// The cast throws if the callback replaces the root with a node of another expression
			// type.
			return (TExpression)visited;
		}

		private class GenericExpressionVisitor : DynamicExpressionVisitor
		{
			public GenericExpressionVisitor(
				Func<(Expression node, Func<Expression, Expression> Visit), Expression> visit)
			{
				VisitFunction = visit;
			}

			public Func<(Expression node, Func<Expression, Expression> Visit), Expression> VisitFunction { get; }

			public override Expression Visit(Expression? node)
			{
				// Every node, the root included, goes through the callback first. The callback
				// decides whether to descend by calling the passed base.Visit; if it never calls
				// it, the subtree stays as it is.
				return VisitFunction((node, base.Visit));
			}
		}

		#endregion


		/// <summary>
		/// Replaces the single parameter of the <paramref name="right"/> expression with the single parameter of the <paramref name="left"/> expression
		/// and assigns the resulting body of <paramref name="right"/> to the body of <paramref name="left"/>.
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static Expression<Func<TSource, TValue>> Assign<TSource, TValue>(this Expression<Func<TSource, TValue>> left, Expression<Func<TSource, TValue>> right)
		{
			// Both lambdas must have exactly one parameter, or Single throws. The rebound right
			// body then reads from the same parameter instance as left.
			var updatedRight = right.Replace(right.Parameters.Single(), left.Parameters.Single());
			// Expression.Assign requires left.Body to be writable, such as a settable property or
			// field access, and of the same type. Otherwise it throws here, before any lambda is
			// built.
			var propertyAssignment = Expression.Assign(left.Body, updatedRight.Body);
			return Expression.Lambda<Func<TSource, TValue>>(propertyAssignment, left.Parameters);
		}

		#endregion

		#region Caching

		#region Cachable ManagedExpression

		#region Caching

		private class StaticCachedExpression<TDelegate> : IStaticCachableExpression<TDelegate>
		{
			private class ExpressionCache
			{
				/// <summary>
				/// Nested so that each TDelegate gets its own dictionary. The two Get overloads
				/// store different object types under the same key type, and the casts after
				/// GetOrAdd depend on one site always using one overload.
				/// </summary>
				public static readonly ConcurrentDictionary<ExpressionSourceKey, object> Cache = new ConcurrentDictionary<ExpressionSourceKey, object>();
			}

			public static IStaticCachableExpression<TDelegate> Get<TSource>(
				int lineNumber,
				string expressionText,
				string filePath,
				Func<TSource, IExpression<TSource, TDelegate>> expressionFactory,
				out Delegate? customSetter)
			{
				var expressionSource = new ExpressionSourceKey(lineNumber, expressionText, filePath);
				// The cache key is the call site: line, caller-argument text and file. The factory
				// runs with a default source, so it must build its expression without reading the
				// source instance. A factory that returns something other than
				// IExpression<TSource, TDelegate> fails at this cast on every call from that site.
				var expression = (IExpression<TSource, TDelegate>)ExpressionCache.Cache.GetOrAdd(expressionSource, k => expressionFactory(default!));
				customSetter = expression.CustomSetter;
				return expression.CachedExpression;
			}

			public static IStaticCachableExpression<TDelegate> Get(
				int lineNumber,
				string? expressionText,
				string filePath,
				Expression<TDelegate> expressionTree)
			{
				var expressionSource = new ExpressionSourceKey(lineNumber, expressionText, filePath);
				// Only the first expression tree seen at a call site is stored. Later calls from
				// the same site reuse it and ignore their own tree, so a tree that closes over a
				// different local value each call keeps the first capture.
				return (IStaticCachableExpression<TDelegate>)ExpressionCache.Cache.GetOrAdd(expressionSource, k => new StaticCachedExpression<TDelegate>(expressionTree, k));
			}


			public StaticCachedExpression(Expression<TDelegate> originalExpression, ExpressionSourceKey sourceLocation)
			{
				OriginalExpression = originalExpression;
				SourceLocation = sourceLocation;
				Cache = new ExtendableObject();
			}

			public ExpressionSourceKey SourceLocation { get; }

			public Expression<TDelegate> OriginalExpression { get; }

			public IExtendableObject Cache { get; }
		}

		/// <summary>
		/// A cache key identifying an <see cref="Expression"/> by its source location and text
		/// </summary>
		/// <param name="LineNumber"></param>
		/// <param name="ExpressionText"></param>
		/// <param name="FilePath"></param>
		public record ExpressionSourceKey(int LineNumber, string? ExpressionText, string FilePath);

		public static IStaticCachableExpression<TDelegate> Cached<TDelegate>(
			this Expression<TDelegate> expression,
			[CallerFilePath] string? filePath = default,
			[CallerLineNumber] int lineNumber = default)
		{
			// filePath may be null when a caller passes it explicitly; it is then used as it
			// stands in the key. No expression text is passed, so HasMultipleBranches reports true
			// for these entries.
			return CachedExpression(expression.To(), filePath, lineNumber);
		}

		public static IStaticCachableExpression<TDelegate> CachedExpression<TDelegate>(
			this IToContainer<Expression<TDelegate>> toContainer,
			string filePath,
			int lineNumber,
			string? expression = default)
		{
			return StaticCachedExpression<TDelegate>.Get(
				lineNumber, expression, filePath, toContainer.Instance);
		}

		#endregion

		#endregion

		#region X

		/// <summary>
		/// Creates an expression as a binding-endpoint based on a managed property chain.
		/// All dependencies are observed for <see cref="INotifyPropertyChanged.PropertyChanged"/> and the setter of this instance
		/// updates the expression
		/// <para/>
		/// This will cache the expression based on the file location of the expression.
		/// This only works if the exact string expression is constant (e.g. not a unique <see langword="string"/> constructed at runtime).
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="source"></param>
		/// <param name="expressionFactory"></param>
		/// <param name="customSetter"></param>
		/// <param name="filePath"></param>
		/// <param name="lineNumber"></param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use other overload without custom setter instead, and pass the custom setter into the inner expression construction")]
		public static IValueExpression<TSource, Func<TSource, TValue>, TValue> XFast<TSource, TValue>(
			this TSource source,
			Func<TSource, IExpression<TSource, Func<TSource, TValue>>> expressionFactory,
			Action<TSource, TValue> customSetter,
			[CallerArgumentExpression("expressionFactory")]
			string? expressionText = default,
			[CallerFilePath] string? filePath = default,
			[CallerLineNumber] int lineNumber = default)
			where TSource : INotifyPropertyChanged
		{
			var cachableExpression = StaticCachedExpression<Func<TSource, TValue>>.Get(
				lineNumber, expressionText, filePath, expressionFactory, out var expressionCustomSetter);


			// An explicitly passed setter wins over the one carried by the factory's expression.
			// Because the factory result is cached, expressionCustomSetter is the one from the
			// first call at this site.
			return cachableExpression.ToBindingEndpoint<TSource, Func<TSource, TValue>, TValue>(source, customSetter ?? expressionCustomSetter);
		}

		/// <summary>
		/// Creates an expression as a binding-endpoint based on a managed property chain.
		/// All dependencies are observed for <see cref="INotifyPropertyChanged.PropertyChanged"/> and the setter of this instance
		/// updates the expression
		/// <para/>
		/// This will cache the expression based on the file location of the expression.
		/// This only works if the exact string expression is constant (e.g. not a unique <see langword="string"/> constructed at runtime).
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="source"></param>
		/// <param name="expressionFactory"></param>
		/// <param name="filePath"></param>
		/// <param name="lineNumber"></param>
		/// <returns></returns>
		public static IValueExpression<TSource, Func<TSource, TValue>, TValue> XFast<TSource, TValue>(
			this TSource source,
			Func<TSource, IExpression<TSource, Func<TSource, TValue>>> expressionFactory,
			[CallerArgumentExpression("expressionFactory")]
			string? expressionText = null,
			[CallerFilePath] string? filePath = default,
			[CallerLineNumber] int lineNumber = default)
			where TSource : INotifyPropertyChanged
		{
			var cachableExpression = StaticCachedExpression<Func<TSource, TValue>>.Get(
				lineNumber, expressionText, filePath, expressionFactory, out var expressionCustomSetter);


			return cachableExpression.ToBindingEndpoint<TSource, Func<TSource, TValue>, TValue>(source, expressionCustomSetter);
		}

		public static NotifyContainer<T> Notify<T>(
			this IToContainer<T> toContainer)
		{
			return new NotifyContainer<T>(toContainer.Instance);
		}

		/// <summary>
		/// Creates an expression as a binding-endpoint based on a managed property chain.
		/// All dependencies are observed for <see cref="INotifyPropertyChanged.PropertyChanged"/> and the setter of this instance
		/// updates the expression
		/// <para/>
		/// This will cache the expression based on the file location of the expression.
		/// This only works if the exact string expression is constant (e.g. not a unique <see langword="string"/> constructed at runtime).
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="source"></param>
		/// <param name="expression"></param>
		/// <param name="customSetter"></param>
		/// <param name="filePath"></param>
		/// <param name="lineNumber"></param>
		/// <returns></returns>
		public static IValueExpression<TSource, Func<TSource, TValue>, TValue> X<TSource, TValue>(
			this TSource source,
			Expression<Func<TSource, TValue>> expression,
			Action<TSource, TValue>? customSetter = default,
			[CallerArgumentExpression("expression")]
			string? expressionText = default,
			[CallerFilePath] string? filePath = default,
			[CallerLineNumber] int lineNumber = default)
			where TSource : INotifyPropertyChanged
		{
			var cachableExpression = StaticCachedExpression<Func<TSource, TValue>>.Get(
				lineNumber, expressionText, filePath, expression);

			return cachableExpression.ToBindingEndpoint<TSource, Func<TSource, TValue>, TValue>(source, customSetter);
		}

		public static IExpression<TSource, Action<TSource>>
			X<TSource>(
				this TSource source,
				Expression<Action<TSource>> expression,
				[CallerArgumentExpression("expression")]
				string? expressionText = default,
				[CallerFilePath] string? filePath = default,
				[CallerLineNumber] int lineNumber = default)
			where TSource : INotifyPropertyChanged
		{
			var cachableExpression = StaticCachedExpression<Action<TSource>>.Get(
				lineNumber, expressionText, filePath, expression);

			return cachableExpression.ToBindingEndpoint<TSource, Action<TSource>>(source);
		}

		public static Action<TSource, TValue> CustomSetter<TSource, TValue>(this IExpression<TSource, Func<TSource, TValue>> expression)
		{
			return (Action<TSource, TValue>)expression.CustomSetter;
		}


		private class ExpressionFactory<TSource> : IExpressionFactory<TSource>
		{
			public static ExpressionFactory<TSource> Instance { get; } = new ExpressionFactory<TSource>();

			public ExpressionFactory()
			{
			}

			public Expression<Func<TSource, TValue>> X<TValue>(Expression<Func<TSource, TValue>> expression) =>
				expression;

			public Expression<Action<TSource>> X(Expression<Action<TSource>> expression) =>
				expression;
		}

		public static IExpression<TSource, TDelegate> ToBindingEndpoint<TSource, TDelegate>(this IStaticCachableExpression<TDelegate> cachableExpression, TSource source, Delegate? customSetter = null) => cachableExpression.ToBindingEndpoint<TSource, TDelegate, object>(source, customSetter);
		private static IValueExpression<TSource, TDelegate, TValue> ToBindingEndpoint<TSource, TDelegate, TValue>(this IStaticCachableExpression<TDelegate> cachableExpression, TSource source, Delegate? customSetter = null)
		{
			return new BoundExpression<TSource, TDelegate, TValue>(source, cachableExpression) { CustomSetter = customSetter };
		}

		private record BoundExpression<TSource, TDelegate, TValue>(
			[field: DebuggerBrowsable(DebuggerBrowsableState.Never)] TSource Source,
			[field: DebuggerBrowsable(DebuggerBrowsableState.Never)] IStaticCachableExpression<TDelegate> CachedExpression) : IValueExpression<TSource, TDelegate, TValue>
		{
			[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal Delegate? CustomSetter { get; set; } = default;

			Delegate? IExpression<TSource, TDelegate>.CustomSetter => CustomSetter;

			[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IExtendableObject Cache { get; } = new ExtendableObject();

			/// <summary>
			/// Resolved once per bound endpoint and kept in its own cache. A source that implements
			/// IExpressionPropertyProvider supplies its own property logic; otherwise the default
			/// provider is used.
			/// </summary>
			private IExpressionPropertyProvider<TSource> PropertyProvider => Cache.Get(() => Source as IExpressionPropertyProvider<TSource>
				?? new DefaultPropertyProvider<TSource>());

			/// <summary>
			/// These casts assume TDelegate is Func&lt;TSource, TValue&gt;. The Action-based
			/// endpoint uses TValue = object, so reading or writing Value on it fails at this cast.
			/// </summary>
			private IValueProvider<TValue> Property => Cache.Get(() => PropertyProvider.AsProperty<TValue>(Source, (IStaticCachableExpression<Func<TSource, TValue>>)CachedExpression, (Action<TSource, TValue>?)CustomSetter));

			/// <summary>
			/// Gets or sets the endpoint's value via the managed expression
			/// </summary>
			public TValue Value
			{
				get => Property.Value!;
				set => Property.Value = value!;
			}
		}

		#endregion

		#region Property

		public static Func<TSource, TValue> GetGetter<TSource, TValue>(this IStaticCachableExpression<Func<TSource, TValue>> expression)
		{
			// Compiled once per call site, not per bound endpoint, because the cache belongs to
			// the shared cached expression.
			return expression.Cache.Get(() => expression.OriginalExpression.Compile());
		}

		public static string[] MemberNames<TDelegate>(this IStaticCachableExpression<TDelegate> expression)
		{
			// Ordered from the outermost access inward. For _ => _.Foo.Bar this gives Foo, then
			// Bar.
			return expression.Cache.Get(() => expression.OriginalExpression.GetMemberInfos().Select(x => x.Name).ToArray());
		}

		public static bool HasMultipleBranches<TDelegate>(this IStaticCachableExpression<TDelegate> cachedExpression)
		{
			// A cheap textual check on the source text, not on the tree. Text such as "a ? b : c"
			// matches ":", and so does any ':' inside a string literal. Missing text is treated as
			// branching.
			return cachedExpression.Cache.Get(() =>
			{
				var branchOperators = new[] { "||", "&&", "??", ":" };
				if (cachedExpression.SourceLocation.ExpressionText is null)
					return true;

				return branchOperators.Any(branchOperator => cachedExpression.SourceLocation.ExpressionText.Contains(branchOperator));
			});
		}

		public static System.Action<TSource, TValue> GetSetter<TSource, TValue>(this IStaticCachableExpression<Func<TSource, TValue>> cachedExpression) =>
			cachedExpression.Cache.Get(() => cachedExpression.OriginalExpression.ToSetter().CustomCompile());

		public static IDisposable Toggle<TSource, TValue>(this IValueExpression<TSource, Func<TSource, TValue>, TValue> expression, TValue value)
			where TSource : class
		{
			// The current value is read before writing, so that disposing restores it. Disposing
			// more than once writes the original value again each time, overwriting any changes
			// made in between.
			var originalValue = expression.CachedExpression.GetGetter().Invoke(expression.Source);
			var setter = expression.CachedExpression.GetSetter();
			setter.Invoke(expression.Source, value);
			return Create.Disposable(() => setter.Invoke(expression.Source, originalValue));
		}

		#endregion

		#region Method 

		// Following the well-established naming convention for Visitor methods it's okay to ignore this convention here
		#pragma warning disable CA1716
		/// <summary>
		/// Extracts the inner most invocation specified by a property chain like expression '_.Foo.CallSomething()' minus the arguments.
		/// The original expression must he a nested expression built of <see cref="MemberExpression"/>s or <see cref="MethodCallExpression"/>s within a <see cref="LambdaExpression"/> like
		/// <para/>_ => _.Foo.Bar.CallSomething()
		/// </summary>
		/// <param name="memberOrMethodAccess"></param>
		/// <param name="sourceType">The special case where the type of the source does not reflect the type of the inner child-most MemberExpression.Expression like in CompositionChain</param>
		/// <returns></returns>
		public static LambdaExpression ToUnboundGetLambda(this Expression memberOrMethodAccess, Type? sourceType = default!) =>
			memberOrMethodAccess switch
			{
				MemberExpression memberAccess => memberAccess.ToUnboundGetLambda(sourceType),
				_ => ((MethodCallExpression)memberOrMethodAccess).ToUnboundGetLambda(sourceType)
			};

		public static LambdaExpression ToUnboundGetLambda(this MemberExpression memberAccess, Type? customSourceType = default!)
		{
			var sourceType = customSourceType ?? memberAccess.Expression.Type;
			var sourceParameter = Expression.Parameter(sourceType, "_s_");

			// Only the innermost link is rebound to the new parameter. For _.Foo.Bar, the lambda
			// becomes _s_ => _s_.Bar, with _s_ of Foo's type.
			return Expression.Lambda(memberAccess.Update(sourceParameter), sourceParameter);
		}

		public static LambdaExpression ToUnboundGetLambda(this MethodCallExpression methodCall, Type? customSourceType = default!)
		{
			var isExtensionMethod = methodCall.Method.IsExtensionMethod();

			// For an extension method the receiver is the first argument, because Object is null.
			// For an instance method it is Object, so a static non-extension call has no source
			// here and fails.
			var sourceType = customSourceType ?? (!isExtensionMethod ? methodCall.Object : methodCall.Arguments.First()).Type;
			var sourceParameter = Expression.Parameter(sourceType, "_s_");

			return Expression.Lambda(methodCall.UpdateSource(sourceParameter), sourceParameter);
		}

		public static MethodCallExpression UpdateSource(this MethodCallExpression methodCall, Expression newSource)
		{
			return methodCall.Method.IsExtensionMethod()
				? methodCall.Update(null, methodCall.Arguments.Skip(1).Insert(newSource, 0))
				: methodCall.Update(newSource, methodCall.Arguments);
		}

		#pragma warning restore CA1716

		/// <summary>
		/// Extracts the inner most member specified by a property chain like _.Foo.Bar.Baz minus the first instance
		/// The original expression must he a <see cref="MemberExpression"/> constructed by unary LINQ expressions like p => p.Name.Length, is a MemberExpression built from p => p.Length
		/// </summary>
		/// <param name="memberAccess"></param>
		/// <param name="customSourceType">The special case where the type of the source does not reflect the type of the inner child-most MemberExpression.Expression like in CompositionChain</param>
		/// <returns></returns>
		public static LambdaExpression ToUnboundSetLambda(this MemberExpression memberAccess, Type? customSourceType = default!)
		{
			var sourceType = customSourceType ?? memberAccess.Expression.Type;
			var member = memberAccess.Member;

			var sourceParameter = Expression.Parameter(sourceType, "_s_");
			// The value parameter takes the member's type, while the Action's second type is
			// memberAccess.Type. The two are expected to be the same, or Lambda throws.
			var valueParameter = Expression.Parameter(member.ReturnType(), "_v_");

			return Expression.Lambda(
				typeof(Action<,>).MakeGenericType(
					sourceType,
					memberAccess.Type),
				Expression.Assign(
					memberAccess.Update(sourceParameter), valueParameter),
				sourceParameter,
				valueParameter
			);
		}

		public static (Type GetType, Type SetType) GetSetDelegateTypes(this MemberInfo member, Type? customSourceType = default!)
		{
			// ReflectedType is used unless a source type is given. For an inherited member it is
			// the type the member was looked up on, which may be a derived type.
			var containingType = customSourceType ?? member.ReflectedType;
			var returnType = member.ReturnType();

			return (
				typeof(Func<,>).MakeGenericType(containingType, returnType),
				typeof(Action<,>).MakeGenericType(containingType, returnType)
			);
		}

		public static Expression<Action<TSource, TValue>>? ToSetter<TSource, TValue>(this Expression<Func<TSource, TValue>> getter, bool throwException = true)
		{
			var valueParameter = Expression.Parameter(getter.Body.Type, "_v_");

			if (!throwException)
			{
				// With throwException false, a non-writable body returns null instead of throwing.
				// Writability is checked only for a direct member access at the top of the body.
				if (!CanWrite(getter.Body)) return default;
			}

			// With throwException true, an unwritable body throws here from Expression.Assign.
			var assignment = Expression.Assign(getter.Body, valueParameter);
			return Expression.Lambda<Action<TSource, TValue>>(assignment, getter.Parameters.Concat(new[] { valueParameter }));
		}

		public static bool CanWrite(this Expression expression) => expression is MemberExpression { Member: var member } && member.IsWritable();

		public static TDelegate CustomCompile<TDelegate>(this Expression<TDelegate> expression)
			where TDelegate : class => Global.ExpressionCompiler().Get().Compile<TDelegate>(expression);

		public static Delegate CustomCompile(this LambdaExpression expression) => Global.ExpressionCompiler().Get().Compile(expression);

		public static IProperty<IExpressionCompiler> ExpressionCompiler(this IGlobal global)
		{
			return global.Property<IGlobal, IExpressionCompiler>(
				ExpressionCompiler,
				() => new DefaultExpressionCompiler()
			);
		}

		/// <summary>
		/// Automatically compiles the expression into a setter, given the internal expression of the getter supports a unary setter (like v => v.Foo = value)
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="getter"></param>
		/// <returns></returns>
		[Obsolete("use expression.ToSetter().CustomCompile() instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Action<TSource, TValue>? CompileToSetter<TSource, TValue>(this Expression<Func<TSource, TValue>> getter)
		{
			var setter = getter.ToSetter();
			return setter.CustomCompile();
		}

		/// <summary>
		/// Traverses the lambda-expression and returns the last member accessed by this expression.
		/// e.g. for expression _ => _.Foo.Bar.Baz returns the MemberInfo of Baz
		/// </summary>
		/// <typeparam name="TSource"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="memberExpression"></param>
		/// <returns></returns>
		public static MemberInfo GetMemberInfo<TSource, TValue>(
			this Expression<Func<TSource, TValue>> memberExpression)
		{
			// Last is the innermost member, the one the chain ends on. An expression with no
			// member access throws here.
			return memberExpression.GetMemberInfos().Last();
		}

		/// <summary>
		/// Traverses the lambda-expression and returns the last member accessed by this expression.
		/// e.g. for expression _ => _.Foo.Bar.Baz returns the MemberInfo of Baz
		/// </summary>
		/// <returns></returns>
		public static MemberInfo GetMemberInfo(
			this LambdaExpression memberExpression)
		{
			return memberExpression.GetMemberInfos().Last();
		}

		/// <summary>
		/// Traverses the lambda-expression and returns all members accessed for this expression in access order.
		/// e.g. for expression _ => _.Foo.Bar.Baz returns the MemberInfos of Foo, Bar, Baz
		/// </summary>
		/// <returns></returns>
		public static MemberInfo[] GetMemberInfos(
			this LambdaExpression memberExpression)
		{
			return memberExpression.Body.GetMemberInfos().ToArray();
		}

		/// <summary>
		/// Traverses the expression for <see cref="MemberExpression"/>s and returns them in access order, the one closest to the input first.
		/// <para/>
		/// It also checks for <see cref="MethodCallExpression"/> but they must not have arguments
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		public static IEnumerable<MemberInfo> GetMemberInfos(this Expression expression)
		{
			return expression.GetMemberExpressions().Select(x => x.MemberInfo);
		}
		#pragma warning disable CA1716
		public static IEnumerable<(Expression Expression, MemberInfo MemberInfo, Func<Object?, Object?> GetValue)> GetMemberExpressions(this Expression? expression)
		{
			switch (expression)
			{
			case MemberExpression memberExpression:
				// Recursion runs first, so the members closer to the lambda parameter come out
				// before this one. For _.Foo.Bar that yields Foo, then Bar.
				foreach (var outerMemberInfos in memberExpression.Expression.GetMemberExpressions())
					yield return outerMemberInfos;

				yield return (memberExpression, memberExpression.Member, x => memberExpression.Member.GetValue(x));
				break;

			case MethodCallExpression methodCallExpression:
				// extension method support
				var baseExpression = methodCallExpression.Object;
				// Static calls that are not extension methods keep a null base, which ends the
				// walk with no outer members.
				if (baseExpression is null && methodCallExpression.Method.IsExtensionMethod())
					baseExpression = methodCallExpression.Arguments.First();

				foreach (var outerMemberInfos in baseExpression.GetMemberExpressions())
					yield return outerMemberInfos;

				yield return (
					methodCallExpression,
					methodCallExpression.Method,
					x => methodCallExpression.Method.GetValue(
						x,
						methodCallExpression.Arguments.Skip(methodCallExpression.Method.IsExtensionMethod() ? 1 : 0).Select(y => y.GetValue()).ToArray()));
				break;

			// Conversions such as boxing to object are looked through, so the members under them
			// are still found.
			case UnaryExpression unaryExpression:
				foreach (var outerMemberInfos in unaryExpression.Operand.GetMemberExpressions())
					yield return outerMemberInfos;
				// Parameters and any other node kind end the walk without yielding anything.
				break;
			}
		}
		#pragma warning restore CA1716

		private static Object? GetValue(
			this Expression expression)
		{
			return expression switch
			{
			ConstantExpression constantExpression =>
				constantExpression.Value,
			LambdaExpression lambdaExpression =>
				lambdaExpression.Compile(),
			_ => throw Create.Exception("Unexpected expression type '" + expression.GetType().Name + "'."),
			};
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use GetMemberInfo instead")]
		public static PropertyInfo GetPropertyInfo<TSource, TValue>(
			this Expression<Func<TSource, TValue>> propertyExpression)
		{
			var memberExpression =
				(MemberExpression)
				(propertyExpression.Body is UnaryExpression unaryExpression
					? unaryExpression.Operand
					: propertyExpression.Body);

			return (PropertyInfo)memberExpression.Member;
		}

		#endregion

		#endregion
	}
}

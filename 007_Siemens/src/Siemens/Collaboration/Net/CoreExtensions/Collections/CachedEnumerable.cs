using System.Collections;
using System.Collections.Generic;
using System;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    /// <summary>
    /// 缓存型可枚举集合 - 支持多次遍历和延迟加载
    ///
    /// 核心功能：
    /// 1. 缓存已枚举的元素，支持多次遍历
    /// 2. 延迟枚举原始集合
    /// 3. 枚举完成后自动释放原始枚举器资源
    /// 4. 支持自定义释放回调，实现资源清理扩展
    /// </summary>
    public class CachedEnumerable<T> : IEnumerable<T>, IDisposable
    {
        /// <summary>
        /// 枚举已完成时的资源释放回调
        /// 参数为缓存的元素列表，用于触发资源清理
        /// </summary>
        /// <example>
        /// 用于释放对应的池化资源
        /// </example>
        private Action<IEnumerable<T>> OnDispose { get; }

        /// <summary>
        /// 底层枚举器 - 用于获取原始数据
        /// 枚举器返回的数据不一致可能导致二次枚举失败
        /// 典型场景：
        /// 读取并删除队列数据，第二次枚举可能因为数据已被删除而为空
        /// </summary>
        private IEnumerator<T> _enumerator;

        /// <summary>
        /// 元素缓存 - 存储已枚举的元素
        /// 用于支持多次遍历，避免重复枚举底层集合
        /// </summary>
        private readonly List<T> _cache = new List<T>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="enumerable">原始可枚举集合 -> 常规使用的</param>
        /// <param name="onDispose">枚举完成回调 -> 可以用于释放资源。例如释放池化对象</param>
        public CachedEnumerable(IEnumerable<T> enumerable, Action<IEnumerable<T>> onDispose = null)
            : this(enumerable.GetEnumerator(), onDispose)
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="enumerator">原始枚举器</param>
        /// <param name="onDispose">枚举完成回调 -> 可以用于释放资源。例如释放池化对象</param>
        public CachedEnumerable(IEnumerator<T> enumerator, Action<IEnumerable<T>> onDispose = null)
        {
            // A null enumerator is accepted and simply serves whatever is already cached.
            _enumerator = enumerator;
            OnDispose = onDispose;
        }

        /// <summary>
        /// 枚举所有元素并返回缓存列表
        /// </summary>
        public List<T> ToList()
        {
            // This returns the live cache list rather than a copy, so changes made to it show up
            // in every later enumeration and in the list handed to the cleanup action.
            foreach (var _ in this) { }
            return _cache;
        }

        /// <summary>
        /// 获取枚举器 - 核心枚举逻辑
        /// 1. 首先枚举已缓存的元素
        /// 2. 然后延迟枚举原始集合
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // The same index carries through all three loops, so each phase resumes at the next
            // unread cache position.
            int i = 0;

            // 1. 遍历 cache
            for (; i < _cache.Count; i++)
            {
                yield return _cache[i];
            }

            // 2. 继续遍历未遍历的数据
            // Items another enumeration cached meanwhile come first; only a position past the
            // cache reads the source.
            for (; i < _cache.Count || (_enumerator != null && _enumerator.MoveNext()); i++)
            {
                // The item is stored before it is yielded, so it stays cached even if the caller
                // stops right after receiving it.
                if (i == _cache.Count) _cache.Add(_enumerator.Current); // 添加缓存
                yield return _cache[i];
            }
            // Only an enumeration that runs the source to its end gets here, so a pass stopped
            // early leaves the source open. Later passes find the source already cleared and this
            // call does nothing.
            Dispose();

            // 3. 继续遍历 cache 中剩余的数据，此时可能添加了新的数据
            for (; i < _cache.Count; i++)
            {
                // This picks up items added to the shared cache while the source was released.
                yield return _cache[i];
            }
        }

        /// <summary>
        /// 释放资源 - 枚举完成后调用
        /// 1. 释放底层枚举器
        /// 2. 触发 onDispose 回调，允许用户进行资源清理 -> 释放对象池等。注意：如果在回调中进行枚举，可能导致无限栈溢出 -> StackoverFlow
        /// </summary>
        public void Dispose()
        {
            if (_enumerator != null)
            {
                _enumerator.Dispose();
                OnDispose?.Invoke(_cache);
                _enumerator = null;
            }
        }

        /// <summary>
        /// 非泛型枚举器接口实现
        /// 委托给泛型版本
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

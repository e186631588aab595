/*
 * Key-based store whose entries get a lifetime from expireIn. Empty accepts several keys, and Get
 * takes an optional defaultValue.
 */
using System;

namespace RalbeTra.Services.Cache
{
    public interface ICache
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        void Empty(params string[] key);
        void EmptyAll();
        void EmptyExpired();
        T Get<T>(string key, T defaultValue = default);
        bool IsExpired(string key);
    }
}

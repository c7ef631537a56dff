/*
 * Collection of LoggerResponse objects keyed by LoggerCommandFlags, built on DictionaryBase so its
 * hooks reject any wrong-typed key or value. Add keys each response by its own CommandFlag,
 * allowing one response per flag.
 */
using System;
using System.Collections;

namespace Valmebex.Logger
{	
	public class ResponseDictionary : DictionaryBase
	{
		public LoggerResponse this[LoggerCommandFlags key]
		{
			get 
			{
				// A missing flag yields null rather than an exception, as the underlying Hashtable
				// does.
				return ((LoggerResponse)(Dictionary[key]));
			}
			set 
			{ 
				Dictionary[key] = value;
			}
		}
		public void Add(LoggerResponse value)
		{
			// A second response with the same CommandFlag throws ArgumentException from the
			// Hashtable; use the indexer to replace.
			Dictionary.Add(value.CommandFlag, value);
		}
	
		public bool ContainsKey(LoggerCommandFlags key)
		{
			return Dictionary.Contains(key);
		}
	    
		public void Remove( LoggerCommandFlags key)
		{
			Dictionary.Remove(key);
		}
	    
		public ICollection Keys
		{
			get { return (Dictionary.Keys); }
		}
		
		public ICollection Values
		{
			get { return (Dictionary.Values); }
		}
		
		protected override void OnInsert(Object key, Object value)
		{
			// Exact type match is required; a null key fails at GetType with
			// NullReferenceException.
			if(key.GetType() != typeof(LoggerCommandFlags))
			{
				throw new ArgumentException("key must be of type LoggerCommandFlags.", 
					"key");
			}
			// Null values are accepted, so a flag may map to null.
			if (value != null)
			{
				if (!(value is LoggerResponse))
				{
					throw new ArgumentException(
						"value must be of type LoggerResponse.", 
						"value");
				}
			}
				
		}
        
		protected override void OnRemove(Object key, Object value)
		{
			if(key.GetType() != typeof(LoggerCommandFlags))
			{
				throw new ArgumentException("key must be of type LoggerCommandFlags.", 
					"key");
			}
 		}

		protected override void OnSet(Object key, Object oldValue, Object newValue)
		{
			if(key.GetType() != typeof(LoggerCommandFlags))
			{
				throw new ArgumentException("key must be of type LoggerCommandFlags.", 
					"key");
			}
			else
			{
				if(newValue != null && !(newValue is LoggerResponse))
				{
					throw new ArgumentException(
						"newValue must be of type LoggerResponse.", 
						"newValue");
				}
			}
		}
        
		/// <summary>
		/// DictionaryBase calls this before OnInsert, OnSet and OnRemove, so these checks run first
		/// and repeat the others.
		/// </summary>
		protected override void OnValidate(Object key, Object value)
		{
			if(key.GetType() != typeof(LoggerCommandFlags))
			{
				throw new ArgumentException("key must be of type LoggerCommandFlags.", 
					"key");
			}
			if (value != null)
			{
				if (!(value is LoggerResponse))
				{
					throw new ArgumentException(
						"value must be of type LoggerResponse.", 
						"value");
				}
			}
		}
	}
}

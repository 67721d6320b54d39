// Stand-in for the GoKit tween library (global namespace): tweens of float properties and fields,
// advanced every frame by Time.deltaTime, chains of them, and their completion handlers (see README.md).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Imitates GoKit: Go.to starts a Tween that, after its delay, moves named float properties or
/// fields of its target in a straight line from their values at its first step to the end values,
/// stepped by Time.deltaTime in the Update of a Go component made on first use, while a TweenChain
/// plays its items one after another.
/// </summary>
public class Go : MonoBehaviour
{
	private static Go _instance;
	private List<AbstractTween> _tweens = new List<AbstractTween>();

	private static Go instance
	{
		get
		{
			if (_instance == null || _instance.gameObject.destroyed) _instance = new GameObject("GoKit").AddComponent<Go>();
			return _instance;
		}
	}

	public static Tween to(object target, float duration, TweenConfig config)
	{
		Tween tween = new Tween(target, duration, config);
		tween.play();
		return tween;
	}

	internal static void addTween(AbstractTween tween)
	{
		instance._tweens.Add(tween);
	}

	private void Update()
	{
		foreach (AbstractTween tween in _tweens.ToArray())
		{
			if (tween.advance(Time.deltaTime))
			{
				_tweens.Remove(tween);
				tween.complete();
			}
		}
	}
}

public abstract class AbstractTween
{
	protected Action<AbstractTween> _onComplete;

	/// <summary>Moves the tween on by deltaTime; true once it has finished.</summary>
	internal abstract bool advance(float deltaTime);

	internal void complete()
	{
		if (_onComplete != null) _onComplete(this);
	}

	public void play()
	{
		Go.addTween(this);
	}
}

public class TweenConfig
{
	internal List<KeyValuePair<string, float>> endValues = new List<KeyValuePair<string, float>>();
	internal List<bool> relative = new List<bool>();
	internal float delay;
	internal Action<AbstractTween> onCompleteHandler;

	public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		endValues.Add(new KeyValuePair<string, float>(propertyName, endValue));
		relative.Add(isRelative);
		return this;
	}

	public TweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public TweenConfig onComplete(Action<AbstractTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}

/// <summary>Moves each named float linearly from its value when the tween begins to its end value.</summary>
public class Tween : AbstractTween
{
	private object _target;
	private float _duration;
	private TweenConfig _config;
	private float _elapsed;
	private float[] _from;

	public Tween(object target, float duration, TweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
		_onComplete = config.onCompleteHandler;
	}

	private float get(string name)
	{
		PropertyInfo property = _target.GetType().GetProperty(name);
		return Convert.ToSingle(property != null ? property.GetValue(_target) : _target.GetType().GetField(name).GetValue(_target));
	}

	private void set(string name, float value)
	{
		PropertyInfo property = _target.GetType().GetProperty(name);
		if (property != null) property.SetValue(_target, value);
		else _target.GetType().GetField(name).SetValue(_target, value);
	}

	internal override bool advance(float deltaTime)
	{
		_elapsed += deltaTime;
		float time = _elapsed - _config.delay;
		if (time < 0) return false;
		int count = _config.endValues.Count;
		if (_from == null)
		{
			_from = new float[count];
			for (int i = 0; i < count; i++) _from[i] = get(_config.endValues[i].Key);
		}
		float done = _duration <= 0 ? 1 : Math.Min(1, time / _duration);
		for (int i = 0; i < count; i++)
		{
			float end = _config.endValues[i].Value + (_config.relative[i] ? _from[i] : 0);
			set(_config.endValues[i].Key, _from[i] + (end - _from[i]) * done);
		}
		return done >= 1;
	}
}

/// <summary>Plays its tweens and delays one after another.</summary>
public class TweenChain : AbstractTween
{
	private List<AbstractTween> _items = new List<AbstractTween>();
	private int _current;

	public TweenChain append(AbstractTween tween)
	{
		_items.Add(tween);
		return this;
	}

	public TweenChain appendDelay(float seconds)
	{
		_items.Add(new Tween(null, seconds, new TweenConfig()));
		return this;
	}

	public TweenChain setOnCompleteHandler(Action<AbstractTween> handler)
	{
		_onComplete = handler;
		return this;
	}

	internal override bool advance(float deltaTime)
	{
		while (_current < _items.Count)
		{
			if (!_items[_current].advance(deltaTime)) return false;
			_items[_current].complete();
			_current++;
			deltaTime = 0;
		}
		return true;
	}
}

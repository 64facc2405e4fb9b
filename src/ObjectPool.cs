/*
 * Hands out clones of a template through GetNext and takes them back through PutBackSprite; all
 * clones sit under one new object created beneath the given parent. Each clone carries a
 * SpriteBaseView that receives this pool and, on Take, its index in _elements, which PutBackSprite
 * uses to find its slot again. When no free element is found, the list grows by a batch whose size
 * doubles each time, up to MaxStep. _lastUnused records the last returned slot so the next request
 * tries it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct ObjectPool
{
	private int _defaultStep;
	private readonly GameObject _base;
	private readonly Transform _baseTransform;
	private readonly List<Element> _elements;
	private readonly GameObject _template;
	private int _lastUnused;
    private Color[] _colors;

	private GarraLix.GameManager _gameManager;
	
	private const int MaxStep = 1000;

	public ObjectPool(GameObject template, Transform parent, Color[] colors,int minimumObjects = 1)
	{
        _gameManager = GarraLix.MonoSingleton<GarraLix.GameManager>.Instance;
        // Must be at least 1: with 0 no element is ever added, and GetNext then indexes an empty
        // list.
        _defaultStep = minimumObjects;
		_base = new GameObject(template.name);
		_baseTransform = _base.transform;
		_baseTransform.parent = parent;
		_baseTransform.localPosition = Vector3.zero;
		_template = template;
		_elements = new List<Element>(_defaultStep);
        _colors = colors;
		_lastUnused = 0;
		AddMore();
	}

	private void AddMore()
	{
		// Index 1 is read in night mode, so _colors needs two entries then.
		Color c = _colors[_gameManager.SettingsStateAsset.NightMode ? 1 : 0];
		
		for (int i = 0; i < _defaultStep; i++)
		{
			GameObject go = UnityEngine.Object.Instantiate(_template) as GameObject;
			if (go != null)
			{
				GarraLix.SpriteBaseView spriteView = go.GetComponent<GarraLix.SpriteBaseView>();

				if (spriteView == null)
				{
					spriteView = go.AddComponent<GarraLix.SpriteBaseView>();
				}

				spriteView.Initialize(this);

				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();

				if (sr != null)
				{
					sr.color = c;
				}

				go.transform.parent = _baseTransform;
				Element element = new Element(spriteView);
				_elements.Add(element);
			}
		}
		
        // Starting from 1, the batches are 1, 2, 4 and so on up to 512, then 1000 once doubling
        // passes the cap (1024 becomes 1000).
        _defaultStep *= 2;

		if (_defaultStep >= ObjectPool.MaxStep)
        {
			_defaultStep = ObjectPool.MaxStep;
		}
	}

	public void SetColor(Color color)
	{
		foreach (Element item in this._elements)
		{
			item.Sprite.SetColor(color);
		}
	}

	public GarraLix.SpriteBaseView GetNext()
	{
		Element element;
		int i;
		element = this._elements[this._lastUnused];
		if (!element.IsUsed)
		{
			GarraLix.SpriteBaseView p = element.Take(this._lastUnused);
			this._lastUnused = 0;
			return p;
		}
		
		int num = this._elements.Count;
		i = this._lastUnused;
		// The scan starts at _lastUnused, so free slots before it are not visited; after AddMore
		// the new slots sit at the end, and the recursive call finds them.
		while (i != num)
		{
			element = this._elements[i];

			if (!element.IsUsed)
			{
				return element.Take(i);
			}
			else
			{
				i++;
			}
		}
		this.AddMore();
		return this.GetNext();
	}

	public void PutBackSprite(GarraLix.SpriteBaseView sprite)
	{
		int j = sprite.PoolIndex;
		this._lastUnused = j;
		this._elements[j].Put();
	}

	private class Element
	{
		private readonly GarraLix.SpriteBaseView _sprite;

		public Element(GarraLix.SpriteBaseView template)
		{
			this._sprite = template;
			this._sprite.SetActive(false);
			this.IsUsed = false;
		}

		public bool IsUsed { get; private set; }

		public GarraLix.SpriteBaseView Sprite
		{
			get { return this._sprite; }
		}

		public GarraLix.SpriteBaseView Take(int poolIndex)
		{
			this.IsUsed = true;
			this._sprite.PoolIndex = poolIndex;
			this._sprite.Show();
			return this._sprite;
		}

		public void Put()
		{
			this.IsUsed = false;
			this._sprite.SetActive(false);
		}
	}
}

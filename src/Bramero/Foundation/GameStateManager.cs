/*
 * Keeps one GameState per runtime type, backed by JSON strings stored in the "State" preference,
 * which the constructor loads. GetState returns the cached instance if there is one, otherwise
 * deserializes the stored JSON under the type's short name, otherwise creates a new instance. Save
 * starts from the loaded dictionary, so entries for types not touched this session are written
 * back unchanged, and only PersistentState instances overwrite their entries. Keys are Type.Name,
 * so two types with the same name in different namespaces share one entry.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

namespace Bramero.Foundation
{
	public class GameStateManager : Singleton<GameStateManager>
	{
		Dictionary<Type, GameState> states = new Dictionary<Type, GameState>();

		Dictionary<string, object> serializationBase = new Dictionary<string, object>();

		public GameStateManager()
		{
			Load();
		}

		public void Initialize()
		{
		}

		public void Close()
		{
			Save();
		}

		public void SetUserId(long id)
		{
		}

		public void Bubble(GameState state)
		{
			Type type = state.GetType();

			// Replaces any cached instance of the same runtime type, so later GetState calls
			// return this object.
			if (!states.ContainsKey(type))
			{
				states.Add(type, state);
			}
			else
			{
				states[type] = state;
			}
		}

		public void Save()
		{
			// Copies the loaded entries so that this method leaves serializationBase unchanged.
			Dictionary<string, object> jsonStates = new Dictionary<string, object>(serializationBase);

			int count = 0;
			foreach (var item in states)
			{
				if (item.Value is PersistentState)
				{
					GameState state = item.Value;
					string stateName = state.GetType().Name;
					string json = JsonWriter.Serialize(state);
					jsonStates[stateName] = json;
					count++;
				}
			}

			Preference pref = new Preference();

			pref.SetDataDictionary(jsonStates);
			pref.Save("State");
		}

		public void Load()
		{
			Preference pref = new Preference();
			pref.Load("State");
			serializationBase = pref.GetDataDictionary();
		}

		public GameState GetState(Type type)
		{
			GameState state;
			object stateSer;
			if (states.TryGetValue(type, out state))
			{
				return state;
			}
			else if (serializationBase.TryGetValue(type.Name, out stateSer))
			{
				string stateJson = stateSer as string;
				object result = JsonReader.Deserialize(stateJson, type);
				states.Add(type, result as GameState);
				return result as GameState;
			}
			else
			{
				// Requires a public parameterless constructor. The new instance is cached but not
				// persisted until Save.
				GameState newState = Activator.CreateInstance(type) as GameState;
				states.Add(type, newState);
				return newState;
			}
		}

		public T GetState<T>() where T : GameState
		{
			return GetState(typeof(T)) as T;
		}

		public void ClearState<T>() where T : GameState
		{
			Type type = typeof(T);
			states.Remove(type);
			// Removing the loaded entry too means the next Save omits it and the next GetState
			// builds a fresh instance.
			serializationBase.Remove(type.Name);
		}
	}
}

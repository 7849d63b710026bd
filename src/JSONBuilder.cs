/*
 * Builds a SimpleJSON object through chained setters that each write one key and return the
 * builder. Eval returns the built node itself, so setters called afterwards still change it.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class JSONBuilder {
	private JSONClass node;
	public JSONBuilder() {
		node = new JSONClass ();
	}

	public JSONBuilder Set(string key, string val ) {
		node [key] = val;
		return this;
	}

	public JSONBuilder Set(string key, JSONNode val ) {
		node [key] = val;
		return this;
	}

	public JSONNode Eval() {
		return node;
	}
		
	public JSONBuilder SetType( string val ) {
		node["type"] = val;
		return this;
	}

	public JSONBuilder SetText( string val ) {
		node["text"] = val;
		return this;
	}

	public JSONBuilder SetCreatedDate( DateTime val ) {
		// DateTime.ToString() formats the date in the current culture's format.
		node["created_date"] = val.ToString();
		return this;
	}

	public JSONBuilder SetModifiedDate( DateTime val ) {
		node["modified_date"] = val.ToString();
		return this;
	}
}

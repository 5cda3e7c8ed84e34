/*
 * Builds a character's look from one numeric variant index. The character's own BODY mesh is
 * retextured first. Then, for each accessory array (head, body, hand, face) whose slot at that
 * index holds a prefab, the prefab is instantiated, certain indices get one of the shared special
 * materials, the same tex entry is applied, and the copy is attached to a bone of the character's
 * rig. SelectTexture and SelectTextureFor2DCamera follow the same path, but the second skips the
 * clear and flat swaps and moves accessory meshes to layer 5. All five arrays are read with the
 * same index, so each must be longer than any index passed in.
 */
using UnityEngine;

public class ChangeTex : SingletonMonoBehaviour<ChangeTex>
{
	/// <summary>
	/// One texture per variant, shared by the character body and every accessory of that variant;
	/// there is no separate accessory texture table.
	/// </summary>
	public Texture[] tex;
	public GameObject[] head;
	public GameObject[] body;
	public GameObject[] hand;
	public GameObject[] face;
	/// <summary>
	/// These shared materials are swapped onto BODY renderers for chosen indices. Assigning
	/// Renderer.material replaces the whole material, texture included, so each swap must come
	/// before the mainTexture line that follows it.
	/// </summary>
	public Material mat_Reflect;
	public Material mat_Gold;
	public Material mat_Clear;
	public Material mat_Flat;
	
	/// <summary>
	/// Selects the texture.
	/// </summary>
	public void SelectTexture(GameObject _clone,int _ossanNo){
		//body(Ver1.XXX)
		if(tex[_ossanNo]){
			//colorG
			if(_ossanNo==33){
				// The body pass runs only when tex has an entry for this index, using Unity's null
				// test, so an unassigned texture counts as empty. Index 33 gets gold, 19 and 30
				// get reflect, and 32 gets clear; any other index keeps its current material and
				// only receives the texture. The clone needs a BODY child with a Renderer, or this
				// line throws.
				_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			//reflect(hat3,hat8,hat9)
			else if(_ossanNo==19||_ossanNo==30){
				_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			else if(_ossanNo==32){
				_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Clear;
			}
			_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
		}
		//hat(Ver1.XXX)
		if(head[_ossanNo]){
			// A new copy of the prefab is made on every call, so dressing the same clone twice
			// attaches two hats. Indices 16, 22, 23 and 30 get reflect, 35 and 36 get gold, and 32
			// gets flat.
			GameObject head_clone = Instantiate(head[_ossanNo]);
			//reflect(hat3,hat8,hat9)
			if(_ossanNo==16||_ossanNo==22||_ossanNo==23||_ossanNo==30){
				head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			//colorG
			else if(_ossanNo==35||_ossanNo==36){
				head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			else if(_ossanNo==32){
				head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Flat;
			}
			head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			// Setting transform.parent keeps the world pose. The next two lines then put the pivot
			// at the character's root position, not the bone's, and reset local scale to 1 so the
			// accessory takes on the bone's scale. The bone path must exist under the clone, or
			// Find returns null and this throws.
			head_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
			head_clone.transform.position = _clone.transform.position;
			head_clone.transform.localScale = new Vector3(1,1,1);
		}
		//clothes(Ver1.XXX)
		if(body[_ossanNo]){
			// Clothes hang from the hips bone. Index 30 gets reflect, 32 gets flat and 36 gets
			// gold; for example, index 30 puts reflect on the character, hat and clothes alike.
			GameObject body_clone = Instantiate(body[_ossanNo]);
			//reflect(hat8)
			if(_ossanNo==30){
				body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			else if(_ossanNo==32){
				body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Flat;
			}
			//colorG
			else if(_ossanNo==36){
				body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			body_clone.transform.parent = _clone.transform.Find("metarig/hips").gameObject.transform;
			body_clone.transform.position = _clone.transform.position;
			body_clone.transform.localScale = new Vector3(1,1,1);
		}
		//prop(Ver1.XXX)
		if(hand[_ossanNo]){
			// Props attach to the right forearm bone. Indices 34 and 35 get reflect and 36 gets
			// gold; with no branch for 32, that index keeps the prefab's own material.
			GameObject hand_clone = Instantiate(hand[_ossanNo]);
			//reflect(feather,ball)
			if(_ossanNo==34||_ossanNo==35){
				hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			//colorG
			else if(_ossanNo==36){
				hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			hand_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/shoulder_R/upper_arm_R/forearm_R").gameObject.transform;
			hand_clone.transform.position = _clone.transform.position;
			hand_clone.transform.localScale = new Vector3(1,1,1);
		}
		//face(Ver1.XXX)
		if(face[_ossanNo]){
			// Face parts share the head bone with hats, and only index 14 gets a special material.
			GameObject face_clone = Instantiate(face[_ossanNo]);
			//reflect(face3)
			if(_ossanNo==14){
				face_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			face_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			face_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
			face_clone.transform.position = _clone.transform.position;
			face_clone.transform.localScale = new Vector3(1,1,1);
		}
	}

	/// <summary>
	/// Follows SelectTexture step for step, except that index 32 gets no clear or flat material
	/// anywhere, and each accessory's BODY child goes on layer 5, Unity's built-in UI layer. The
	/// character's own BODY, the accessory roots and any other children keep their layers.
	/// </summary>
	public void SelectTextureFor2DCamera(GameObject _clone,int _ossanNo){
		//body(Ver1.XXX)
		if(tex[_ossanNo]){
			//colorG
			if(_ossanNo==33){
				_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			//reflect(hat3,hat8,hat9)
			else if(_ossanNo==19||_ossanNo==30){
				_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
		}
		//hat
		if(head[_ossanNo]){
			GameObject head_clone = Instantiate(head[_ossanNo]);
			//reflect(hat3,hat8,hat9)
			if(_ossanNo==16||_ossanNo==22||_ossanNo==23||_ossanNo==30){
				head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			//colorG
			else if(_ossanNo==35||_ossanNo==36){
				head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			head_clone.transform.FindChild("BODY").gameObject.layer = 5;
			head_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			head_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
			head_clone.transform.position = _clone.transform.position;
			head_clone.transform.localScale = new Vector3(1,1,1);
		}
		//clothes
		if(body[_ossanNo]){
			GameObject body_clone = Instantiate(body[_ossanNo]);
			//reflect(hat8)
			if(_ossanNo==30){
				body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			//colorG
			else if(_ossanNo==36){
				body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			body_clone.transform.FindChild("BODY").gameObject.layer = 5;
			body_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			body_clone.transform.parent = _clone.transform.Find("metarig/hips").gameObject.transform;
			body_clone.transform.position = _clone.transform.position;
			body_clone.transform.localScale = new Vector3(1,1,1);
		}
		//prop
		if(hand[_ossanNo]){
			GameObject hand_clone = Instantiate(hand[_ossanNo]);
			//reflect(feather,ball)
			if(_ossanNo==34||_ossanNo==35){
				hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			//colorG
			else if(_ossanNo==36){
				hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Gold;
			}
			hand_clone.transform.FindChild("BODY").gameObject.layer = 5;
			hand_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			hand_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/shoulder_R/upper_arm_R/forearm_R").gameObject.transform;
			hand_clone.transform.position = _clone.transform.position;
			hand_clone.transform.localScale = new Vector3(1,1,1);
		}
		//face
		if(face[_ossanNo]){
			GameObject face_clone = Instantiate(face[_ossanNo]);
			//reflect(face3)
			if(_ossanNo==14){
				face_clone.transform.FindChild("BODY").GetComponent<Renderer>().material = mat_Reflect;
			}
			face_clone.transform.FindChild("BODY").gameObject.layer = 5;
			face_clone.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = tex[_ossanNo];
			face_clone.transform.parent = _clone.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
			face_clone.transform.position = _clone.transform.position;
			face_clone.transform.localScale = new Vector3(1,1,1);
		}
	}
}

/*
 * Holds the team's techniques. Awake binds each ActionPoint to a child named after the technique,
 * and GetPosWithAngl moves this object so a chosen action point lands on a predicted ball point.
 */
using UnityEngine;
using System.Collections.Generic;
public class TechniqueController : MonoBehaviour {
    public static TechniqueController Ins;
    public List<Technique> Allteqnique = new List<Technique>();

    void Awake()
    {
        Ins = this;
        for (int i = 0; i < Allteqnique.Count; i++)
        {
            Allteqnique[i].ActionPoint = transform.Find(Allteqnique[i].Technique_Name);
        }
    }
    public Vector3 GetPosWithAngl(Vector3 ActionPointPos, Vector3 Target)
    {
        Vector3 Src=Vector3.zero;
        // The root moves by the action point's offset, so the child lands on Target. The returned
        // copy has y set to 0, but the transform keeps its height.
        Vector3 V3 = transform.position - ActionPointPos;
        Src = Target+V3;
        try
        {
            transform.position = Src;
           
        }
        catch
        {
             Src = new Vector3(-1000,-1000,-1000);
        }
        Src.y = 0;
         return Src;
    }
    public Technique GetTechnique(string TecniqueName)
    {
        Technique R = null;
        // Linear scan in which the last match wins; returns null when no name matches.
        for (int i = 0; i < Allteqnique.Count;i++)
        {
            if(Allteqnique[i].Technique_Name==TecniqueName)
            {
                R = Allteqnique[i];
            }
        }
          return R;
    }
    public void SetToTransform(Transform t)
    {
        transform.position = t.position;
        transform.rotation = t.rotation;
    }
}

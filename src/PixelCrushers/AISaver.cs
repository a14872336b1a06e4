using UnityEngine;
using PixelCrushers;

namespace PixelCrushers
{

    /// <summary>
    /// This component saves and restores AI locations, as well as whether an AI is dead or not.
    /// </summary>
    [AddComponentMenu("Pixel Crushers/Save System/RFPSP/AI Saver")]
    public class AISaver : Saver
    {

        #region Saving and Restoring

        private bool m_ignoreOnDestroy = false;

        private AIData m_data = new AIData();

        public override void OnBeforeSceneChange()
        {
            base.OnBeforeSceneChange();
            m_ignoreOnDestroy = true;
        }

        public override void OnDestroy()
        {
#if RFPSP
            base.OnDestroy();
            if (!m_ignoreOnDestroy)
            {
                m_data.dead = true;
                m_data.position = transform.position;
                m_data.rotation = transform.rotation;
                SaveSystem.UpdateSaveData(this, SaveSystem.Serialize(m_data));
            }
            m_ignoreOnDestroy = false;

            var ai = GetComponent<AI>();
            var registry = FindObjectOfType<NPCRegistry>();
            if (registry != null)
            {
                registry.UnregisterNPC(ai);
            }
            if (ai.spawned && ai.NPCSpawnerComponent)
            {
                ai.NPCSpawnerComponent.UnregisterSpawnedNPC(ai);
            }



#endif
        }

        public override string RecordData()
        {
#if RFPSP
            if (!m_data.dead)
            {
                m_data.position = transform.position;
                m_data.rotation = transform.rotation;
            }
            return SaveSystem.Serialize(m_data);
#else
            return string.Empty;
#endif
        }

        public override void ApplyData(string s)
        {
#if RFPSP
            if (string.IsNullOrEmpty(s)) return;

            var newData = SaveSystem.Deserialize<AIData>(s, m_data);
            if (newData == null)
            {
                m_data = new AIData();
                return;
            }
            m_data = newData;

            if (newData.dead)
            {
                transform.position = newData.position;
                transform.rotation = newData.rotation;
                var dmg = GetComponent<CharacterDamage>();
                if (dmg != null && dmg.deadReplacement != null)
                {
                    Instantiate(dmg.deadReplacement, transform.position, transform.rotation);
                }
                Destroy(gameObject);
            }
            else
            {
                transform.position = newData.position;
                transform.rotation = newData.rotation;
            }
#endif
        }

        [System.Serializable]
        public class AIData
        {
            public bool dead = false;
            public Vector3 position = Vector3.zero;
            public Quaternion rotation;

        }

        #endregion

    }

}

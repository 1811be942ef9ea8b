using Host;
using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class SpawnPoolTests : Tests.Toolkit.EngineTest
    {
        readonly RRSpawnPool pool;
        readonly GameObject prefab;

        public SpawnPoolTests()
        {
            pool = SceneLoader.Add<RRSpawnPool>(new GameObject("Pool"));
            prefab = new GameObject("Explosion");
            SceneLoader.Add<ExplosionScript>(prefab);
            prefab.SetActive(false);
            pool.RRInitializeForPlaythrough();
        }

        [Fact]
        public void ADespawnedInstanceIsHandedOutAgainAtTheNewPlace()
        {
            GameObject first = (GameObject)pool.Spawn(prefab, Vector3.one, Quaternion.identity);
            pool.Despawn(first);
            Assert.False(first.activeSelf);

            GameObject second = (GameObject)pool.Spawn(prefab, new Vector3(0f, 0f, 9f), Quaternion.identity);
            GameObject third = (GameObject)pool.Spawn(prefab, Vector3.zero, Quaternion.identity);

            Assert.Same(first, second);
            Assert.True(second.activeSelf);
            Assert.Null(second.transform.parent);
            Assert.Equal(new Vector3(0f, 0f, 9f), second.transform.position);
            Assert.NotSame(first, third);
            Assert.Equal("Explosion", third.name);
        }

        [Fact]
        public void AComponentPrefabSpawnsItsComponentAndReusesIt()
        {
            ExplosionScript component = prefab.GetComponent<ExplosionScript>();
            ExplosionScript first = pool.Spawn(component, Vector3.zero, Quaternion.identity) as ExplosionScript;
            pool.Despawn(first.gameObject);

            Assert.NotNull(first);
            Assert.NotSame(component, first);
            Assert.Same(first, pool.Spawn(component, Vector3.zero, Quaternion.identity, false));
            Assert.False(first.gameObject.activeSelf);
        }

        [Fact]
        public void ObjectsNotFromThePoolAreDestroyedAndTeardownEmptiesThePool()
        {
            GameObject stranger = new GameObject("Stranger");
            GameObject pooled = (GameObject)pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
            pool.Despawn(stranger);
            pool.Despawn(pooled);
            pool.RRTeardownForPlaythrough();
            EngineLoop.Frame(0.1f);

            Assert.True(stranger == null);
            Assert.True(pooled == null);
            Assert.NotSame(pooled, pool.Spawn(prefab, Vector3.zero, Quaternion.identity));
        }
    }
}

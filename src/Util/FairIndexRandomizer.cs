/*
 * Picks indices at random by weight. After each pick, the chosen index's weight drops to 0 and
 * every other weight gains 1, so a just-picked index can't come straight back unless it is the
 * only one, and long-unpicked indices grow likelier.
 */
namespace App.Util {
    public class FairIndexRandomizer {
        private readonly int[] weights;

        public FairIndexRandomizer(int count) {
            weights = new int[count];
            for (var i = 0; i < count; i++) {
                weights[i] = 1;
            }
        }

        public void SetWeight(int index, int weight) {
            weights[index] = weight;
        }

        public int GetRandomIndex() {
            var total = 0;
            foreach (var weight in weights) {
                total += weight;
            }

            int index;
            if (total == 0) {
                // All weights at zero falls back to a uniform pick; with a single index, its
                // weight is 0 after the first pick, so it keeps being chosen here.
                index = UnityEngine.Random.Range(0, weights.Length);
            } else {
                var pick = UnityEngine.Random.Range(0, total);
                // Walks the cumulative weights. With weights 0, 2 and 3 (total 5) and a pick of 3,
                // index 0 takes nothing, index 1 leaves 1, and 1 < 3 selects index 2.
                for (index = 0; pick >= weights[index]; index++) {
                    pick -= weights[index];
                }
            }

            for (var i = 0; i < weights.Length; i++) {
                weights[i] = i == index ? 0 : weights[i] + 1;
            }
            return index;
        }
    }
}

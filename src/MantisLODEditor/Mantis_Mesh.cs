using UnityEngine;

namespace MantisLODEditor
{
    // Mesh과 Triangle을 LOD화 시키기 전에 저장해두는 용도
    public class Mantis_Mesh
    {
        public Mesh mesh;                       // LOD을 할 Mesh
        /// <summary>
        /// -1 is the default before a level index is set.
        /// </summary>
        public int index = -1;                  // 해당 Mesh가 몇번째 레벨에 있는지 나타내는 레벨
        public string uuid = null;
        /// <summary>
        /// One triangle index array per submesh, kept unchanged as the LOD source.
        /// </summary>
        public int[][] origin_triangles = null; // 원본 Mesh의 submesh별 Triangle(변환되지 않은 roi 영역을 나타내는 버텍스 정보)
        // Triangle간 중복 체크할 배열
        public int[] out_triangles = null;      // 몇번째 Triangle이 출력되는지 비트로 표시
        // 총 몇개의 Triangle으로 만들어지는지
        public int out_count = 0;
    }
}

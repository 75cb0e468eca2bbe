/* Stand-in for HexUploadLib.dll (being written). */
#include <stdint.h>
typedef void *fp;
uint8_t HexUploadLib_Init(fp sb, fp g, fp p, fp pn, fp f, fp d, fp line, fp len, uint8_t lang) { return 0; }

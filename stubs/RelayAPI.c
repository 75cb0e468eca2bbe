/* Stand-in for RelayAPI.dll (being written). */
#include <stdint.h>
typedef void (*fp_setbaud_t)(uint16_t);
typedef int16_t (*fp_get_t)(uint16_t);
typedef void (*fp_put_t)(uint8_t);
typedef void (*fp_flush_t)(void);
typedef void (*fp_delay_t)(uint16_t);
static fp_setbaud_t p_setbaud; static fp_get_t p_get; static fp_put_t p_put; static fp_flush_t p_flush; static fp_delay_t p_delay;
uint8_t InitRelay(fp_setbaud_t sb, fp_get_t g, fp_put_t p, fp_flush_t f, fp_delay_t d)
{ p_setbaud = sb; p_get = g; p_put = p; p_flush = f; p_delay = d; return 0; }

/*
 * Stand-in for the native DSF writer libraries (dsf1, dsf2 and htdsf2, dsf3 and htdsf3) that
 * DsfBuilder calls through P/Invoke; the real ones can't be had here. It is built once a DSF
 * version, with -DDSF_VERSION=1, 2 or 3, and each build holds that version's entry points with
 * the signatures the P/Invoke classes declare.
 *
 * It does not write the DSF format: every call is written to the file as a line of
 * tab-separated text, its values in order and decoded, so that a reader can check each one.
 * Calls return nonzero on success and 0 on failure, as DsfBuilder reads them.
 */
#include <float.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>

#define MISSING_FLOAT (-FLT_MAX)
#define MISSING_INT INT_MIN

typedef struct {
    FILE *file;     /* NULL once the dataset has ended */
    int rows;       /* the number of values in each column and label list */
    int metaCount;  /* the column meta names (v1) or column properties (v2) set */
} Dataset;

/* Creates the file and writes the dataset's name and row count; NULL if it can't. */
static Dataset *start(const char *fileName, const char *name, int numRows)
{
    FILE *file = fopen(fileName, "w");
    if (file == NULL)
        return NULL;
    Dataset *ds = calloc(1, sizeof *ds);
    ds->file = file;
    ds->rows = numRows;
    fprintf(file, "dataset\t%s\t%d\n", name, numRows);
    return ds;
}

/* The handle is kept after the file is closed, so a second end does no harm. */
static void end(Dataset *ds)
{
    if (ds == NULL || ds->file == NULL)
        return;
    fputs("end\n", ds->file);
    fclose(ds->file);
    ds->file = NULL;
}

/* Starts a line of the given kind and name; NULL once the dataset has ended. */
static FILE *begin(Dataset *ds, const char *kind, const char *name)
{
    if (ds == NULL || ds->file == NULL)
        return NULL;
    fprintf(ds->file, "%s\t%s", kind, name);
    return ds->file;
}

static int finish(FILE *file)
{
    fputc('\n', file);
    return !ferror(file);
}

static int strings(Dataset *ds, const char *kind, const char *name, char **values, int count)
{
    FILE *file = begin(ds, kind, name);
    if (file == NULL)
        return 0;
    for (int i = 0; i < count; i++)
        fprintf(file, "\t%s", values[i]);
    return finish(file);
}

/* A line "kind name value" for each pair. */
static int pairs(Dataset *ds, const char *kind, char **names, char **values, int len)
{
    int ok = 1;
    for (int i = 0; i < len && ok; i++) {
        FILE *file = begin(ds, kind, names[i]);
        ok = file != NULL && fprintf(file, "\t%s", values[i]) >= 0 && finish(file);
    }
    return ok;
}

/* Each 2-bit code of the packed column written as the string it stands for. */
static int str4Column(Dataset *ds, const char *name, const unsigned char *data, char **stringValues, int len)
{
    FILE *file = begin(ds, "str4", name);
    if (file == NULL)
        return 0;
    for (int i = 0; i < ds->rows; i++) {
        int code = (data[i / 4] >> (i % 4 * 2)) & 3;
        fprintf(file, "\t%s", code < len ? stringValues[code] : "?");
    }
    return finish(file);
}

/* A missing value is written as "?". */
static int floatColumn(Dataset *ds, const char *name, const float *data)
{
    FILE *file = begin(ds, "float", name);
    if (file == NULL)
        return 0;
    for (int i = 0; i < ds->rows; i++) {
        if (data[i] == MISSING_FLOAT)
            fputs("\t?", file);
        else
            fprintf(file, "\t%g", data[i]);
    }
    return finish(file);
}

/* Each chromosome and position as "chromosome:position". */
static int markerMap(FILE *file, char **chrNames, const int *distance, int numRows)
{
    if (file == NULL)
        return 0;
    for (int i = 0; i < numRows; i++)
        fprintf(file, "\t%s:%d", chrNames[i], distance[i]);
    return finish(file);
}

/* The column's meta values, one for each column meta name or property set. */
static int columnMeta(Dataset *ds, const char *name, char **values)
{
    return values == NULL || strings(ds, "columnmeta", name, values, ds->metaCount);
}

#if DSF_VERSION == 1

void *startDataset(const char *fileName, const char *dataSetName, int numRows)
{
    return start(fileName, dataSetName, numRows);
}

int setDatasetMetaData(Dataset *dsf, char **metaNames, char **metaValues, int len)
{
    return pairs(dsf, "meta", metaNames, metaValues, len);
}

int setColumnMetaNames(Dataset *dsf, char **metaNames, int len)
{
    if (dsf != NULL)
        dsf->metaCount = len;
    return strings(dsf, "columnmetanames", "", metaNames, len);
}

int addStr4Column(Dataset *dsf, const char *name, const unsigned char *data, char **stringValues, int len, int format, char **metaValues)
{
    return str4Column(dsf, name, data, stringValues, len) && columnMeta(dsf, name, metaValues);
}

int addRowLabels(Dataset *dsf, const char *name, char **labels)
{
    return strings(dsf, "labels", name, labels, dsf == NULL ? 0 : dsf->rows);
}

void endDataset(Dataset *dsf)
{
    end(dsf);
}

#elif DSF_VERSION == 2

void *startDataset(const char *fileName, const char *dataSetName, int numRows, void *errCallback)
{
    return start(fileName, dataSetName, numRows);
}

int setDatasetMetaData(Dataset *dsf, char **metaNames, char **metaValues, int len)
{
    return pairs(dsf, "meta", metaNames, metaValues, len);
}

int setColumnPropertyMetaData(Dataset *dsf, char **metaNames, char **metaValues, int len)
{
    if (dsf != NULL)
        dsf->metaCount = len;
    return pairs(dsf, "columnproperty", metaNames, metaValues, len);
}

int addFloatColumn(Dataset *dsf, const char *name, const float *data, int format, char **colPropValues)
{
    return floatColumn(dsf, name, data) && columnMeta(dsf, name, colPropValues);
}

int addRowLabels(Dataset *dsf, const char *name, char **labels)
{
    return strings(dsf, "labels", name, labels, dsf == NULL ? 0 : dsf->rows);
}

void endDataset(Dataset *dsf, int autoVacuum)
{
    end(dsf);
}

int createMarkerMapTable(Dataset *dsf, const char *tableName, char **chrNames, const int *distance, int numRows, void *pFunc)
{
    return markerMap(begin(dsf, "markermap", tableName), chrNames, distance, numRows);
}

#elif DSF_VERSION == 3

float missingValueFloat(void)
{
    return MISSING_FLOAT;
}

int missingValueInt(void)
{
    return MISSING_INT;
}

/* Four 2-bit values a byte, the first in the lowest bits; the slot is overwritten. */
void setStr4Value(unsigned char *dest, int index, int value)
{
    int shift = index % 4 * 2;
    dest[index / 4] = (unsigned char)((dest[index / 4] & ~(3 << shift)) | ((value & 3) << shift));
}

void *startDataset(const char *fileName, const char *dataSetName, int numRows, void *errCallback)
{
    return start(fileName, dataSetName, numRows);
}

int addMetaData(Dataset *dsf, char *name, char *value)
{
    return pairs(dsf, "meta", &name, &value, 1);
}

int addRowLabels(Dataset *dsf, const char *name, char **labels, void *pFunc)
{
    return strings(dsf, "labels", name, labels, dsf == NULL ? 0 : dsf->rows);
}

int addStr4Column(Dataset *dsf, const char *name, const unsigned char *data, char **stringValues, int len, int format)
{
    return str4Column(dsf, name, data, stringValues, len);
}

int addFloatColumn(Dataset *dsf, const char *name, const float *data, int format)
{
    return floatColumn(dsf, name, data);
}

int addIntColumn(Dataset *dsf, const char *name, const int *data, int format)
{
    FILE *file = begin(dsf, "int", name);
    if (file == NULL)
        return 0;
    for (int i = 0; i < dsf->rows; i++) {
        if (data[i] == MISSING_INT)
            fputs("\t?", file);
        else
            fprintf(file, "\t%d", data[i]);
    }
    return finish(file);
}

int addMarkerMap(Dataset *dsf, const char *mmName, char **chrNames, const int *distance, int numRows, int dataOffset, int orientation, void *pFunc)
{
    FILE *file = begin(dsf, "markermap", mmName);
    if (file != NULL)
        fprintf(file, "\t%d", orientation);
    return markerMap(file, chrNames, distance, numRows);
}

int addMMAuxString(Dataset *dsf, const char *name, char **data, int len, void *pFunc)
{
    return strings(dsf, "aux", name, data, len);
}

void endDataset(Dataset *dsf, int vacuum)
{
    end(dsf);
}

#endif

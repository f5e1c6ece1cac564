/*
 * Draws and drives a Grasshopper canvas widget for the Example component. The widget has a header
 * row of subfolder tiles taken from the owner's ourselvesPath, two side buttons, and a selector
 * bar naming the chosen file. Below it is a panel that browses folders and .gh files page by page.
 * Layout asks Medidas for every rectangle and places the Entrada and Boton objects, and Render
 * draws them. The mouse handlers change _modoAbierto, the current folder and _fileActiva, write
 * the owner's examplePath, ExampleFileExists, StaticImported and ParametricImported, and then call
 * ExpireSolution(true). _fileActiva is an index into _entradas, so it is set back to -1 whenever
 * that list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using TalvaRel.Recursos;
using TextHorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment;
using TextVerticalAlignment = Rhino.DocObjects.TextVerticalAlignment;

namespace TalvaRel
{
    /// <summary>
    /// Custom attributes for Example; replaces the standard component box with the browser widget
    /// and takes no wires.
    /// </summary>
    public class ExampleAttributes : GH_Attributes<Example>
    {
        /// <summary>
        /// Fills both lists at construction, so the header tiles and the panel contents exist
        /// before the first Layout.
        /// </summary>
        public ExampleAttributes(Example owner) : base(owner)
        {
            _owner = owner;
            // Both lists must exist before the two loaders run, because each loader clears its
            // list first.
            _salidas = new List<Entrada>();
            _entradas = new List<Entrada>();
            CargarSalidas(_owner.ourselvesPath);
            // Loads the same root folder into the panel, so _folderActual is set before the user
            // first opens it.
            CargarEntradas(_owner.ourselvesPath, true);
        }

        /// <summary>
        /// Only acts while the panel is open; in any other mode it does nothing and expires
        /// nothing.
        /// </summary>
        internal void CerrarEjemplos()
        {
            if (_modoAbierto == Modo.Examples)
            {
                _modoAbierto = Modo.CLOSED;
                _owner.ExpireSolution(true);
            }
        }

        /// <summary>
        /// Rebuilds the header tiles from the subfolders of s and closes the panel. An empty or
        /// missing path leaves no tiles, and Layout then shrinks the widget to its minimum width.
        /// </summary>
        internal void CargarSalidas(string s)
        {
            // hemos cambiado el punto en el que nos encontramos, resetear
            _salidas.Clear();
            // A new set of tiles makes the open panel stale, so it is closed here before anything
            // else.
            _modoAbierto = Modo.CLOSED;

            if (string.IsNullOrEmpty(s)) return;
            var dir = new DirectoryInfo(s);
            if (dir.Exists)
            {
                var dirs = dir.GetDirectories();
                // Each subfolder becomes a tile whose Entrada is marked as a folder, so clicking
                // it later loads that folder into the panel.
                if (dirs != null)
                {
                    var i = 0;
                    foreach (var d in dirs)
                    {
                        _salidas.Add(new Entrada(d.FullName, false));

                        // si hay tantos directorios, mejor no crear la lista tan grande
                        if (i++ > 8)
                        {
                            // The extra tile points back at ourselvesPath and only its shown name
                            // is replaced. A click on it therefore opens the root folder in the
                            // panel.
                            var masFile = new Entrada(_owner.ourselvesPath, false) {Nombre = Textos.OUTPUT_MORE};
                            _salidas.Add(masFile);
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Loads the subfolders and .gh files of s into _entradas and makes s the current folder.
        /// With resetear true, asking again for the folder already shown is a no-op, so the
        /// selection survives. Callers pass false to force a reload after an entry turned out to be
        /// missing on disk. _paginaActual is not touched here; Layout clamps it to the new page
        /// count.
        /// </summary>
        internal void CargarEntradas(string s, bool resetear = true)
        {
            // The early return happens before _fileActiva is reset, so re-clicking the current
            // folder keeps the chosen file.
            if (resetear && _folderActual != null && _folderActual.Ruta() == s) return;
            _fileActiva = -1;

            if (_entradas.Count > 0)
            {
                // Limpiar hides each entry's button, so old shapes are not drawn or hit-tested
                // once the list is replaced.
                foreach (var entrada in _entradas) entrada.Limpiar();
            }
            _entradas.Clear();
            // An empty path leaves an empty list and keeps the previous _folderActual.
            if (string.IsNullOrEmpty(s)) return;

            // directorio valido
            if (!Directory.Exists(s))
            {
                // A folder that no longer exists falls back to the root. The comparison stops the
                // fallback from calling itself again when the root is the missing folder.
                if (s != _owner.ourselvesPath) CargarEntradas(_owner.ourselvesPath);
                return;
            }

            if (_folderActual != null) _folderActual.Limpiar();
            // _folderActual becomes the panel's header entry. Its Ruta() feeds the early-return
            // check above and the "go to parent" click.
            _folderActual = new Entrada(s, false);

            // crear las carpetas y ficheros
            var dir = new DirectoryInfo(s);
            // Folders are added before files, so in _entradas every directory comes before every
            // .gh file. The side arrows rely on this when they test their neighbour's EsFichero.
            foreach (var d in dir.GetDirectories())
            {
                _entradas.Add(new Entrada(d.FullName, false));
            }

            foreach (var f in dir.GetFiles())
            {
                // FileInfo.Extension includes the dot and the comparison is an exact ordinal
                // string match. Only files whose extension equals Textos.DOTGH are listed.
                if (f.Extension == Textos.DOTGH)
                {
                    _entradas.Add(new Entrada(f.FullName, true));
                }
            }
        }

        /// <summary>
        /// Text for the selector bar: the placeholder while no file is chosen (-1), otherwise the
        /// chosen entry's name without its extension.
        /// </summary>
        private string TextoFicheroActual()
        {
            if (_fileActiva == -1)
            {
                return Textos.SELECT_FILE;
            }

            return _entradas[_fileActiva].Titulo();
        }

        /// <summary>
        /// Recomputes all geometry from Pivot on every layout pass. It also refreshes the disabled
        /// flags and the selector text, and clamps the page index. The side-arrow visibility
        /// (_hayEspacio) is decided here as well, and Render and the mouse handlers then read it.
        /// </summary>
        protected override void Layout()
        {
            _negarOpensCanvas = NegarAbrir();
            _negarBuscar = NegarBuscar();

            // Width grows with the tile count: max(300, 15 + 50 + n·30). For example 11 tiles give
            // 395 and 5 tiles stay at 300. The height is fixed at 15 + 20 + 30 = 65.
            Bounds = _medidas.Calcular(Pivot, _salidas.Count);

            if (_salidas.Count == 0)
            {
                _modoAbierto = Modo.CLOSED;
                // With no tiles the panel cannot stay open and any selection is dropped.
                _fileActiva = -1;
            }
            else
            {
                for (var i = 0; i < _salidas.Count; i++)
                {
                    // Tile overload: tile i sits at Salidas.X + i·30. Its width is min(30 − 6, 25)
                    // = 24 and its height 30, with a 6-unit text strip along the bottom.
                    _salidas[i].Colocar(
                        _medidas.Salidas,
                        i,
                        _medidas.AnchoSalida,
                        _medidas.AltoCabecera,
                        _medidas.AltoTextoSalida,
                        _medidas.Separador
                    );
                    // Tile icon: 0.65 · min(24, 30) = 15.6 wide, inset (24 − 15.6)/2 = 4.2
                    // horizontally and 2.1 vertically.
                    _salidas[i].CrearBoton();
                }
            }

            // Re-read on each layout so the bar follows any change of _fileActiva made by clicks
            // or arrows.
            _fileActualText = TextoFicheroActual();

            _botonEstructura.Colocar(_medidas.Estructura);
            _botonEstructura.Crear();

            // Cleared on every pass and only set again in the collapsed branch, so the side arrows
            // disappear while the panel is open.
            _hayEspacio = false;

            if (_modoAbierto == Modo.Examples)
            {
                if (_folderActual != null)
                {
                    // Row overload for the folder header: one 100×20 row with a 20×20 folder icon.
                    // Its name starts 22.5 units in.
                    _folderActual.Colocar(
                        _medidas.Carpeta,
                        0,
                        _medidas.Carpeta.Height + _medidas.Separador,
                        _medidas.Carpeta.Height,
                        _medidas.Separador,
                        1,
                        0
                    );
                    _folderActual.CrearBoton();
                }

                // numero de ficheros que caben en cada pagina
                _filasPorPagina = (_medidas.Columnas * _medidas.FilasVisor);
                // Example: 40 entries / 18 = 2.22, rounded up to 3 pages. An empty folder gives 0,
                // which Max raises to 1 so the clamp below stays valid.
                _paginasTotal = (int)Math.Max(Math.Ceiling((float)_entradas.Count / _filasPorPagina), 1);

                // divide en paginas por si hay muchos ficheros dentro de la misma carpeta y los posiciona
                if (_paginaActual < 0) _paginaActual = 0;
                // The clamps also absorb clicks on a hidden page arrow and pages lost after moving
                // to a smaller folder.
                if (_paginaActual >= _paginasTotal) _paginaActual = _paginasTotal - 1;

                // Page 1 with 18 per page shows entries 18 to 35.
                var inicial = _paginaActual * _filasPorPagina;
                var final = inicial + _filasPorPagina;

                for (var i = 0; i < _entradas.Count; i++)
                {
                    // Entries outside the current page are hidden, so Contiene ignores them and
                    // Dibujar skips them.
                    if (i < inicial)
                    {
                        _entradas[i].Ocultar();
                    }
                    else if (i < final)
                    {
                        var r = i - inicial;

                        // Filled column by column: with 9 rows, r = 10 lands in column 1, row 1.
                        var columna = (int)Math.Floor((float)r / _medidas.FilasVisor);
                        var fila = (r) % _medidas.FilasVisor;

                        // Each row is 270/2 = 135 wide and 18 − 5 = 13 high, with a 13-unit icon
                        // and the name starting 15.5 units in.
                        _entradas[i].Colocar(
                            _medidas.Contenido,
                            fila,
                            _medidas.AltoEjemplo,
                            _medidas.AltoEjemplo - _medidas.Separador,
                            _medidas.Separador,
                            _medidas.Columnas,
                            columna
                        );
                        _entradas[i].CrearBoton();
                    }
                    else
                    {
                        _entradas[i].Ocultar();
                    }
                }

                // The arrow is shown only when there is a page to go back to. Hiding it empties
                // its area, so it is neither drawn nor hit.
                if (_paginaActual > 0) // mostrar flecha izquierda
                {
                    _paginadorRetroceder.Colocar(_medidas.PaginaAnterior);
                    _paginadorRetroceder.Crear();
                }
                else _paginadorRetroceder.Ocultar();

                if (_paginaActual < _paginasTotal - 1) // mostrar flecha derecha
                {
                    _paginadorAvanzar.Colocar(_medidas.PaginaSiguiente);
                    _paginadorAvanzar.Crear();
                }
                else _paginadorAvanzar.Ocultar();
            }
            else // colapsado
            {
                // The side arrows need a ready selection and an existing file. _filasPorPagina
                // starts at 0 and is only set while the panel is laid out open, so the arrows stay
                // hidden until the panel has been opened at least once.
                if (_owner.ExampleSelectionReady && _owner.ExampleFileExists && _filasPorPagina > 1)
                {
                    _hayEspacio = true;
                }
            }

            // backwards and forwards
            if (_hayEspacio)
            {
                // Only steps onto a neighbour that is a file. Because folders come first in the
                // list, the back arrow is hidden on the first file of a folder.
                if (_fileActiva > 0 && _entradas[_fileActiva - 1].EsFichero)
                {
                    _retroceder.Colocar(_medidas.Retroceder);
                    _retroceder.Crear();
                }
                else _retroceder.Ocultar();

                if (_fileActiva < _entradas.Count - 1 && _entradas[_fileActiva + 1].EsFichero)
                {
                    _avanzar.Colocar(_medidas.Avanzar);
                    _avanzar.Crear();
                }
                else _avanzar.Ocultar();
            }
        }

        /// <summary>
        /// The right-hand button is disabled until the owner reports a ready selection, and while
        /// the panel is open.
        /// </summary>
        private bool NegarBuscar()
        {
            return !_owner.ExampleSelectionReady || _modoAbierto == Modo.Examples;
        }

        /// <summary>
        /// The left-hand button is disabled while the owner has no existing example file.
        /// </summary>
        private bool NegarAbrir()
        {
            return !_owner.ExampleFileExists;
        }

        /// <summary>
        /// Draws everything in the Wires channel; calls for the other channels draw nothing. Detail
        /// is added in two steps as the canvas zoom fade value rises.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel == GH_CanvasChannel.Wires)
            {
                var capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.White);
                var estilo = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.White, Selected, false, false);
                capsule.Render(graphics, estilo);
                // The capsule is built for this one draw and disposed straight after.
                capsule.Dispose();

                // por debajo del zoom indicado, no dibujar los botones
                if (GH_Canvas.ZoomFadeLow >= 1)
                {
                    // The fourth argument shows the pressed look: Volver while the mode is FORWARD
                    // and Buscar while it is BACK. Both modes last only from mouse down to mouse
                    // up.
                    norsaDex.QuickRender.RenderButton(_medidas.Volver, _modoAbierto == Modo.FORWARD, canvas, graphics, Selected, _negarOpensCanvas);
                    norsaDex.QuickRender.RenderButton(_medidas.Buscar, _modoAbierto == Modo.BACK, canvas, graphics, Selected, _negarBuscar);

                    graphics.FillPath(Selected ? _bgd1 : _bgd2, _medidas.CapsulaSelector);
                }

                if (GH_Canvas.ZoomFadeLow >= 5) // con suficiente zoom, dibujar texto y contenido
                {
                    // texto 1
                    graphics.DrawString(_volverTexto, GH_FontServer.LargeAdjusted, _negarOpensCanvas ? Brushes.LightGray : Brushes.White, _medidas.Volver.X + 2, _medidas.Volver.Y + 1);
                    graphics.DrawString(_buscarTexto, GH_FontServer.LargeAdjusted, _negarBuscar ? Brushes.LightGray : Brushes.White, _medidas.Buscar.X + 2, _medidas.Buscar.Y + 1);

                    // boton de estructura
                    _botonEstructura.Dibujar(graphics, _botonEstructura.Encima, Brushes.White, Brushes.WhiteSmoke, _penFlechas);
                    // Silver marks that no file is chosen yet; black shows a real selection.
                    var colorFile = _fileActiva == -1
                        ? Brushes.Silver
                        : Brushes.Black;    // dependiendo de si existe el archivo o no, tenemos que ponerlo en gris
                    graphics.DrawString(_fileActualText, GH_FontServer.StandardAdjusted, colorFile,
                        _medidas.Selector.X + 4, _medidas.Selector.Y + 3); // nombre del activo

                    foreach (var f in _salidas)
                    {
                        f.Dibujar(graphics);
                    }

                    // backward y forward
                    if (_hayEspacio)
                    {
                        // The side arrows are drawn only when Layout set _hayEspacio; a hidden
                        // arrow has an empty area and draws nothing.
                        _retroceder.Dibujar(graphics, _retroceder.Encima, Brushes.Gray, Brushes.DodgerBlue);
                        _avanzar.Dibujar(graphics, _avanzar.Encima, Brushes.Gray, Brushes.DodgerBlue);
                    }


                    if (_modoAbierto == Modo.Examples)
                    {
                        graphics.FillPath(_bgd2, _medidas.CapsulaVisor);
                        graphics.DrawPath(_penGris, _medidas.CapsulaVisor);

                        // backwards and forwards y page
                        var paginas = string.Format(Textos.PAGINA_TEXT, _paginaActual + 1, Math.Max(1, _paginasTotal));
                        norsaDex.QuickRender.RenderMessage(paginas, _medidas.Paginador, Entrada.ALTO_EJEMPLO2_font, Brushes.DimGray, graphics, TextVerticalAlignment.Middle, TextHorizontalAlignment.Right);

                        if (_folderActual != null)
                        {
                            // The folder header is drawn before the entries so rows paint on top
                            // of the panel background.
                            _folderActual.DibujarCarpeta(graphics);
                        }

                        foreach (var f in _entradas)
                        {
                            f.Dibujar(graphics);
                        }

                        // backwards and forwards
                        _paginadorAvanzar.Dibujar(graphics, _paginadorAvanzar.Encima, Brushes.DimGray, Brushes.DodgerBlue);
                        _paginadorRetroceder.Dibujar(graphics, _paginadorRetroceder.Encima, Brushes.DimGray, Brushes.DodgerBlue);
                    }
                }
                else // fuera del zoom indicado, cerrar el panel de ejemplos
                {
                    // Zooming out closes the panel from inside Render. The change shows on the
                    // next layout and draw, since nothing is expired here.
                    _modoAbierto = Modo.CLOSED;
                }
            }
        }


        /// <summary>
        /// Double-click only acts with the panel open. A double-click on an existing file selects
        /// it and also sets StaticImported, which a single click does not. Any other double-click
        /// is released without action.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var pt = e.CanvasLocation;

            if (e.Button == global::System.Windows.Forms.MouseButtons.Left)
            {
                switch (_modoAbierto)
                {
                    case Modo.Examples:   // panel de ejemplos abierto... con doble click abrir el fichero
                        for (var i = 0; i < _entradas.Count; i++)
                        {
                            var f = _entradas[i];
                            if (f.Contiene(pt))
                            {
                                if (f.EsFichero)
                                {
                                    if (File.Exists(f.Ruta()))
                                    {
                                        _owner.examplePath = f.Ruta();
                                        _owner.ExampleFileExists = true;
                                        _fileActiva = i;
                                        _owner.StaticImported = true;

                                        _owner.ExpireSolution(true);
                                    }
                                    else
                                    {
                                        // The file vanished, so the folder is reloaded even though
                                        // it is the current one (resetear false), which resets
                                        // _fileActiva to -1.
                                        CargarEntradas(_folderActual.Ruta(), false);
                                        // en el caso de _entradas cuyo fichero no exista, forzar la recarga sin checkeo de existencia
                                    }
                                }

                                // A hit on a folder entry is consumed here without change; the
                                // preceding mouse-down already navigated into it.
                                return GH_ObjectResponse.Release;
                            }
                        }
                        break;
                }
            }

            return GH_ObjectResponse.Release;
        }

        /// <summary>
        /// The hit tests run in a fixed order and the first match wins: right button, left button,
        /// structure button, tile row, selector bar, then the panel contents, then the side arrows.
        /// Each handled click returns Release after expiring the owner.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == global::System.Windows.Forms.MouseButtons.Left)
            {
                // Flags are refreshed here because the owner's state may have changed since the
                // last layout.
                _negarOpensCanvas = NegarAbrir();
                _negarBuscar = NegarBuscar();

                var p = e.CanvasLocation;
                if (!_negarBuscar && _medidas.Buscar.Contains(p))
                {
                    // BACK and FORWARD are press states; RespondToMouseUp turns them into the
                    // owner's import flags and closes the widget.
                    _modoAbierto = Modo.BACK;
                    _owner.ExpireSolution(true);
                    return GH_ObjectResponse.Release;
                }
                if (!_negarOpensCanvas && _medidas.Volver.Contains(p))
                {
                    _modoAbierto = Modo.FORWARD;
                    _owner.ExpireSolution(true);
                    return GH_ObjectResponse.Release;
                }
                if (_botonEstructura.Contiene(p))
                {
                    // Reloading the tiles also closes the panel. The owner is then expired and
                    // notified through its Update method.
                    CargarSalidas(_owner.ourselvesPath);
                    _owner.ExpireSolution(true);
                    _owner.Update(null, EventArgs.Empty);
                    return GH_ObjectResponse.Release;
                }
                // Salidas covers the whole tile strip. A click in the strip that misses every tile
                // falls through to a full tile reload below.
                if (_medidas.Salidas.Contains(p)) // lista de salidas
                {
                    foreach (var f in _salidas)
                    {
                        if (f.Contiene(p))
                        {
                            // A tile whose folder has gone makes the whole tile row rebuild
                            // instead of opening the folder.
                            if (Directory.Exists(f.Ruta()))
                                CargarEntradas(f.Ruta());
                            else
                                CargarSalidas(_owner.ourselvesPath);

                            // The panel opens after either branch. After a reload it shows
                            // whatever folder was already current.
                            _modoAbierto = Modo.Examples;
                            _owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                    }

                    // ejemplo no válido
                    CargarSalidas(_owner.ourselvesPath);
                    _owner.ExpireSolution(true);
                }
                else
                {
                    if (_medidas.Selector.Contains(p)) // abrir o cerrar el panel de ejemplos
                    {
                        // The selector bar toggles the panel. The root is loaded only if no folder
                        // has ever been set, which the constructor normally prevents.
                        if (_modoAbierto == Modo.Examples) _modoAbierto = Modo.CLOSED;
                        else
                        {
                            _modoAbierto = Modo.Examples;
                            if (_folderActual == null) CargarEntradas(_owner.ourselvesPath);
                        }

                        _owner.ExpireSolution(true);
                        return GH_ObjectResponse.Release;
                    }
                    if (_modoAbierto == Modo.Examples)
                    {
                        // The panel lies below Bounds, so this only catches clicks on the main
                        // body that missed every header control; they close the panel.
                        if (Bounds.Contains(p)) // cerrar
                        {
                            _modoAbierto = Modo.CLOSED;
                            _owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                        // The folder header goes up one level but never above ourselvesPath. If
                        // the parent has gone, the tile row is rebuilt instead.
                        if (_folderActual != null && _folderActual.Contiene(p) && _folderActual.Ruta() != _owner.ourselvesPath) // volver
                        {
                            var base1 = Directory.GetParent(_folderActual.Ruta()).FullName;
                            if (Directory.Exists(base1)) CargarEntradas(base1);
                            else CargarSalidas(_owner.ourselvesPath);

                            _owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                        // si es alguna de las entradas
                        for (var i = 0; i < _entradas.Count; i++)
                        {
                            var f = _entradas[i];
                            if (f.Contiene(p))
                            {
                                // A single click on a file sets the path and marks it as existing,
                                // but unlike a double-click it does not set StaticImported.
                                if (f.EsFichero) // si es un fichero, pues actualizar el fichero
                                {
                                    if (File.Exists(f.Ruta()))
                                    {
                                        _owner.examplePath = f.Ruta();
                                        _owner.ExampleFileExists = true;
                                        _fileActiva = i;
                                    }
                                    else
                                    {
                                        // Missing file or folder: reload the current folder with
                                        // resetear false so stale entries disappear.
                                        CargarEntradas(_folderActual.Ruta(), false);
                                    }
                                }
                                else // directorio
                                {
                                    if (Directory.Exists(f.Ruta()))
                                    {
                                        CargarEntradas(f.Ruta()); // entrar en el directorio y mostrar los ficheros que haya en su contenido
                                    }
                                    else CargarEntradas(_folderActual.Ruta(), false);
                                }
                                _owner.ExpireSolution(true);
                                return GH_ObjectResponse.Release;
                            }
                        }

                        // The page arrows are tested against the Medidas rectangles, not the
                        // Boton, so a click there always moves the page index. Layout clamps it
                        // back into range.
                        if (_medidas.PaginaAnterior.Contains(p))
                        {
                            _paginaActual--;
                            _owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                        if (_medidas.PaginaSiguiente.Contains(p))
                        {
                            _paginaActual++;
                            _owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                    }
                }
                // Side arrows sit outside Bounds and are reachable only because IsPickRegion
                // includes them while _hayEspacio is set.
                if (_hayEspacio) // retroceder and avanzar
                {
                    if (_medidas.Retroceder.Contains(p))
                    {
                        Retroceder();
                        return GH_ObjectResponse.Release;
                    }
                    else if (_medidas.Avanzar.Contains(p))
                    {
                        Avanzar();
                        return GH_ObjectResponse.Release;
                    }
                }
            }

            // Unhandled clicks go to the base class, which keeps normal selection and dragging
            // working.
            return base.RespondToMouseDown(sender, e);
        }

        /// <summary>
        /// Only the structure button tracks hover. The owner is expired only when the hover state
        /// flips, which keeps redraws down while the mouse moves.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var p = e.CanvasLocation;

            var existe = _botonEstructura.Contiene(p);
            if (existe != _botonEstructura.Encima)
            {
                _botonEstructura.Encima = existe;
                _owner.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseMove(sender, e);
        }

        /// <summary>
        /// A negative mode means a side button was pressed. On release, exactly one of
        /// StaticImported (FORWARD) or ParametricImported (BACK) becomes true and the other false,
        /// then the widget returns to CLOSED.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (_modoAbierto < 0) // si está BACK o Forward
            {
                _owner.StaticImported = _modoAbierto == Modo.FORWARD;
                _owner.ParametricImported = _modoAbierto == Modo.BACK;

                _modoAbierto = Modo.CLOSED;
                _owner.ExpireSolution(true);
                return GH_ObjectResponse.Release;
            }

            return base.RespondToMouseUp(sender, e);
        }

        /// <summary>
        /// Moves the selection one entry back and loads it as a static import. It does not check
        /// EsFichero itself; Layout shows the arrow only when the previous entry is a file.
        /// </summary>
        private void Retroceder()
        {
            // clicked retroceder
            if (_fileActiva > 0)
            {
                _fileActiva--;
                _owner.examplePath = _entradas[_fileActiva].Ruta();
                _owner.StaticImported = true;
                _modoAbierto = Modo.CLOSED;
                _owner.ExpireSolution(true);
            }
        }

        /// <summary>
        /// With no selection the forward arrow does nothing, rather than jumping to the first
        /// entry.
        /// </summary>
        private void Avanzar()
        {
            // clicked avanzar
            if (_fileActiva == -1) return;

            // The upper bound keeps _fileActiva + 1 inside _entradas.
            if (_fileActiva < _entradas.Count - 1)
            {
                _fileActiva++;
                _owner.examplePath = _entradas[_fileActiva].Ruta();
                _owner.StaticImported = true;

                _modoAbierto = Modo.CLOSED;
                _owner.ExpireSolution(true);
            }
        }

        /// <summary>
        /// No grips are drawn because the widget takes no wires.
        /// </summary>
        public override bool HasOutputGrip => false;

        public override bool HasInputGrip => false;

        /// <summary>
        /// Widens the clickable area beyond Bounds to the open panel or the side arrows. Without
        /// this, clicks there would not reach this object's mouse handlers.
        /// </summary>
        public override bool IsPickRegion(PointF point)
        {
            // panel de ejemplos abierto
            if (_modoAbierto == Modo.Examples)
            {
                return Bounds.Contains(point) || _medidas.Visor.Contains(point);
            }

            // flecha para retroceder o avanzar
            if (_hayEspacio)
                return Bounds.Contains(point) || _medidas.Avanzar.Contains(point) || _medidas.Retroceder.Contains(point);

            return Bounds.Contains(point);
        }

        /// <summary>
        /// Tooltips follow the same regions as the mouse handlers. Inside the open panel, any point
        /// not on the folder header or a page arrow shows the file tooltip.
        /// </summary>
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (_medidas.Estructura.Contains(point))
            {
                e.Title = Textos.ESTRUCTURA_TITULO;
                e.Text = Textos.ESTRUCTURA_TEXTO;
            }
            else if (_medidas.Salidas.Contains(point))
            {
                e.Title = Textos.ABRIR_TITULO;
                e.Text = Textos.ABRIR_TEXTO;
            }
            else if (_medidas.Volver.Contains(point))
            {
                e.Title = Textos.VOLVER_TITULO;
                e.Text = Textos.VOLVER_TEXTO;
            }
            else if (_medidas.Buscar.Contains(point))
            {
                e.Title = Textos.BUSCAR_TITULO;
                e.Text = Textos.BUSCAR_TEXTO;
            }
            else if (_medidas.Selector.Contains(point))
            {
                e.Title = Textos.CERRAR_TITULO;
                e.Text = Textos.CERRAR_TEXTO;
            }
            else if (_modoAbierto == Modo.Examples)
            {
                if (_medidas.Carpeta.Contains(point))
                {
                    e.Title = Textos.DIR_TITULO;
                    e.Text = Textos.DIR_TEXTO;
                }
                else if (_medidas.PaginaAnterior.Contains(point))
                {
                    e.Title = Textos.BACK_TITULO;
                    e.Text = Textos.BACK_TEXTO;
                }
                else if (_medidas.PaginaSiguiente.Contains(point))
                {
                    e.Title = Textos.FORWARD_TITULO;
                    e.Text = Textos.FORWARD_TEXTO;
                }
                else
                {
                    e.Title = Textos.FICHERO_TITULO;
                    e.Text = Textos.FICHERO_TEXTO;
                }
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        /// <summary>
        /// Geometry holder. Calcular rebuilds every rectangle from the pivot and the tile count,
        /// and the public fields keep the last results for Layout, Render and the hit tests.
        /// </summary>
        private class Medidas
        {
            public float AnchoColumna;
            public int Columnas;
            public int FilasVisor;
            private RectangleF _principal;

            // paths
            public GraphicsPath CapsulaSelector;
            public GraphicsPath CapsulaVisor;

            /// <summary>
            /// All sizes are in canvas units and derived from the constants below. cuenta is the
            /// number of header tiles and only affects the width.
            /// </summary>
            public RectangleF Calcular(PointF p, int cuenta)
            {
                // Example: 5 tiles give 15 + 50 + 150 = 215, raised to the 300 minimum.
                var min = Math.Max(
                    _anchoMinimo,
                    Separador * 3f + _anchoLateral + cuenta * (AnchoSalida + Separador));
                var anchoSalidas = min - Separador * 3f - _anchoEstructura;
                _principal = new RectangleF(p, new SizeF(min, Separador * 3f + _altoBarra + AltoCabecera));

                Estructura = new RectangleF(p.X + Separador, p.Y + Separador, _anchoEstructura, AltoCabecera);
                Salidas = new RectangleF(p.X + Separador * 2f + _anchoLateral, p.Y + Separador, anchoSalidas, AltoCabecera);

                // The selector fills the space between the two side buttons: 300 − 20 − 100 = 180
                // at minimum width.
                var anchoSelector = min - Separador * 4f - _anchoLateral * 2f;
                Volver = new RectangleF(Estructura.X, p.Y + Separador * 2f + AltoCabecera, _anchoLateral, _altoBarra);
                Selector = new RectangleF(Volver.Right + Separador, p.Y + Separador * 2f + AltoCabecera, anchoSelector, _altoBarra);
                Buscar = new RectangleF(Selector.Right + Separador, p.Y + Separador * 2f + AltoCabecera, _anchoLateral, _altoBarra);
                // The panel sits 5 units below the main rectangle and spans its full width, 200
                // high.
                Visor = new RectangleF(p.X, p.Y + _principal.Height + Separador, min, _altoVisor);

                Carpeta = new RectangleF(Visor.X + Separador, Visor.Y + Separador, _anchoBotonVisor, _altoBotonVisor);
                // The entry grid is inset 15 on each side and starts 10 below the folder header.
                // That gives 170 in height (200 − 10 − 20).
                Contenido = new RectangleF(Carpeta.X + Separador * 3f, Carpeta.Bottom + Separador * 2f, min - Separador * 6f, _altoVisor - Separador * 2f - _altoBotonVisor);
                Paginador = new RectangleF(Visor.X + min - _anchoBotonVisor - Separador, Carpeta.Y, _anchoBotonVisor, _altoBotonVisor);

                var y = Visor.Y + Visor.Height * 0.5f - Separador;
                // Page arrows are 5×10 and vertically centred on the panel's left and right edges.
                PaginaAnterior = new RectangleF(Visor.X + Separador, y, Separador, Separador * 2f);
                PaginaSiguiente = new RectangleF(Visor.X + min - Separador * 2f, y, Separador, Separador * 2f);

                // Side arrows are 15×30, placed 20 units outside the main rectangle and centred on
                // its height (65 → offset 32.5 − 15).
                Retroceder = new RectangleF(_principal.X - Separador * 4f - _anchoFlecha, _principal.Y + _principal.Height * 0.5f - _anchoFlecha, _anchoFlecha, _anchoFlecha * 2f);
                Avanzar = new RectangleF(_principal.Right + Separador * 4f, Retroceder.Y, Retroceder.Width, Retroceder.Height);

                // Both counts are at least 1, so the paging arithmetic in Layout never divides by
                // zero.
                Columnas = Math.Max(1, (int)Math.Floor(Contenido.Width / _anchoEjemplo));
                AnchoColumna = Contenido.Width / Columnas;
                FilasVisor = Math.Max(1, (int)Math.Floor(Contenido.Height / AltoEjemplo));

                // Both rounded paths are rebuilt from the new rectangles on every call.
                CapsulaSelector = GH_CapsuleRenderEngine.CreateRoundedRectangle(Selector, 1.5f);
                CapsulaVisor = GH_CapsuleRenderEngine.CreateRoundedRectangle(Visor, _radioCapsula);

                return _principal;
            }

            private float _radioCapsula = 3f;
            public float AnchoSalida = 25f;    // ancho de cada salida
            public float AltoTextoSalida = 6f;    // alto del texto de cada salida
            private float _anchoMinimo = 300f;    // al menos dejar este tamaño para el texto
            private float _anchoEstructura = 32f;
            public float AltoCabecera = 30f;
            public float Separador = 5f;    // separador
            private float _altoBarra = 20f;
            private float _anchoLateral = 50f;
            private float _altoVisor = 200f;
            private float _anchoBotonVisor = 100f;
            private float _altoBotonVisor = 20f;
            public float AltoEjemplo = 18f;    // area de cada ejemplo
            private float _anchoEjemplo = 100f;    // area de cada ejemplo
            private float _anchoFlecha = 15f;

            // botones de la cabecera
            public RectangleF Estructura = RectangleF.Empty;
            public RectangleF Salidas = RectangleF.Empty;
            public RectangleF Selector = RectangleF.Empty;
            public RectangleF Volver = RectangleF.Empty;
            public RectangleF Buscar = RectangleF.Empty;
            // flechas para navegar
            public RectangleF Avanzar = RectangleF.Empty;
            public RectangleF Retroceder = RectangleF.Empty;
            // rectangulos de los ejemplos
            public RectangleF Visor = RectangleF.Empty;
            public RectangleF Contenido = RectangleF.Empty;
            public RectangleF Carpeta = RectangleF.Empty;
            public RectangleF PaginaAnterior = RectangleF.Empty;
            public RectangleF PaginaSiguiente = RectangleF.Empty;
            public RectangleF Paginador = RectangleF.Empty;   // etiqueta de paginas
        }

        /// <summary>
        /// A clickable shape: a rectangle plus a GraphicsPath built by Crear for its type. An empty
        /// rectangle means hidden: it is not drawn and not hit.
        /// </summary>
        private class Boton
        {
            private RectangleF _area;
            private Tipo _tipo;
            private GraphicsPath _forma;
            private GraphicsPath _fondo;

            /// <summary>
            /// Placeholder of type Ninguno; Crear builds no shape for it, so it never draws.
            /// </summary>
            public static Boton Vacio()
            {
                return new Boton(RectangleF.Empty, Tipo.Ninguno);
            }

            /// <summary>
            /// Hover flag passed to Dibujar to choose the highlight brush.
            /// </summary>
            public bool Encima = false;

            public Boton(RectangleF area, Tipo tipo)
            {
                _area = area;
                _tipo = tipo;
            }

            // true si el rectangulo no está vacio
            public bool TieneArea() => _area != RectangleF.Empty;

            public Boton(float x, float y, float w, float h, Tipo tipo)
            {
                _area = new RectangleF(x, y, w, h);
                _tipo = tipo;
            }

            /// <summary>
            /// Only moves the button; Crear must be called afterwards to rebuild the shape for the
            /// new area.
            /// </summary>
            public void Colocar(RectangleF area)
            {
                // solo cambiar el rect
                _area = area;
            }

            /// <summary>
            /// Disposes the shape and empties the area. Dibujar tests the area first, so the
            /// disposed path is not drawn.
            /// </summary>
            public void Ocultar()
            {
                if (_forma != null) _forma.Dispose();
                _area = RectangleF.Empty;
            }

            /// <summary>
            /// Builds the shape for the current area; the previous shape is disposed first. Only
            /// Capsula also builds a rounded background path.
            /// </summary>
            public void Crear()
            {
                if (_forma != null) _forma.Dispose();

                switch (_tipo)
                {
                    case Tipo.Fichero:
                        _forma = norsaDex.QuickRender.RenderFileIcon(_area.X, _area.Y, _area.Width, _area.Height);
                        break;
                    case Tipo.Carpeta:
                        _forma = norsaDex.QuickRender.RenderFolder(_area);
                        break;
                    case Tipo.Capsula:
                        _forma = norsaDex.QuickRender.RenderHomeIcon(_area, 4f);
                        _fondo = GH_CapsuleRenderEngine.CreateRoundedRectangle(_area, 1f);
                        break;
                    case Tipo.FlechaIzquierda:
                        _forma = norsaDex.QuickRender.RenderArrow(_area, true);
                        break;
                    case Tipo.FlechaDerecha:
                        _forma = norsaDex.QuickRender.RenderArrow(_area, false);
                        break;
                }
            }

            public void Dibujar(Graphics g, bool encima, Brush normal, Brush resaltado)
            {
                if (!_area.IsEmpty && _forma != null)
                {
                    g.FillPath(encima ? resaltado : normal, _forma);
                }
            }

            /// <summary>
            /// The background is filled only while hovered. The outline is then drawn before the
            /// fill, so the fill covers the inner half of the pen.
            /// </summary>
            public void Dibujar(Graphics g, bool encima, Brush normal, Brush resaltado, Pen borde)
            {
                if (!_area.IsEmpty && _forma != null)
                {
                    if (_fondo != null & encima) g.FillPath(resaltado, _fondo);
                    if (borde != null) g.DrawPath(borde, _forma);
                    g.FillPath(normal, _forma);
                }
            }

            /// <summary>
            /// This variant always fills the background, choosing its brush by hover state.
            /// </summary>
            public void Dibujar(Graphics g, bool encima, Brush normal, Brush resaltado, Brush fondoNormal, Brush fondoResaltado)
            {
                if (!_area.IsEmpty && _forma != null)
                {
                    if (_fondo != null) g.FillPath(encima ? fondoResaltado : fondoNormal, _fondo);
                    g.DrawPath(new Pen(Color.Black, 1f), _forma);
                    g.FillPath(encima ? resaltado : normal, _forma);
                }
            }

            /// <summary>
            /// A hidden button never reports a hit.
            /// </summary>
            public bool Contiene(PointF punto)
            {
                return !_area.IsEmpty && _area.Contains(punto);
            }

            public enum Tipo
            {
                Fichero = 0,
                Carpeta = 1,
                Capsula = 2,
                FlechaIzquierda = 3,
                FlechaDerecha = 4,
                Ninguno = 5,
            }
        }

        /// <summary>
        /// One folder or .gh file, shown either as a header tile (_enFila false) or as a panel row
        /// (_enFila true). The last Colocar overload called decides which, and CrearBoton then
        /// builds a matching icon.
        /// </summary>
        private class Entrada
        {
            public Entrada(string s, bool file)
            {
                _ruta = s;
                EsFichero = file;
                // The shown name is the path's last segment without extension.
                Nombre = Path.GetFileNameWithoutExtension(s);
                _area = RectangleF.Empty;
                _boton = Boton.Vacio();
            }

            public string Titulo() => Nombre;
            public string Ruta() => _ruta;

            /// <summary>
            /// Hidden exactly when the area is empty; Ocultar and construction both leave it empty.
            /// </summary>
            public bool Visible()
            {
                return _area != RectangleF.Empty;
            }

            /// <summary>
            /// Hides only the button; the entry's own area is untouched.
            /// </summary>
            public void Limpiar()
            {
                if (_boton != null) _boton.Ocultar();
            }

            /// <summary>
            /// Creates a new Boton from the current area. File icons are square at the smaller
            /// side. Row folders get a square icon too. Tile folders get a 65% icon centred
            /// horizontally.
            /// </summary>
            public void CrearBoton()
            {
                if (!Visible()) return;

                if (EsFichero)
                {
                    var maximo = Math.Min(_area.Width, _area.Height) * 1f;
                    _boton = new Boton(_area.X, _area.Y, maximo, maximo, Boton.Tipo.Fichero);
                    _boton.Crear();
                }
                else if (_enFila)
                {
                    var area = Math.Min(_area.Width, _area.Height);
                    _boton = new Boton(_area.X, _area.Y, area, area, Boton.Tipo.Carpeta);
                    _boton.Crear();
                }
                else
                {
                    var area = Math.Min(_area.Width, _area.Height) * 0.65f;
                    var resClt = (_area.Width - area) * 0.5f;
                    _boton = new Boton(_area.X + resClt, _area.Y + resClt * 0.5f, area, area * 0.95f, Boton.Tipo.Carpeta);
                    _boton.Crear();
                }
            }

            /// <summary>
            /// Hides the entry and clears hover. The button is kept and reused if the entry is
            /// placed again.
            /// </summary>
            public void Ocultar()
            {
                _area = RectangleF.Empty;
                Encima = false;
            }

            /// <summary>
            /// Tile placement along a row, used for the header tiles. Files are ignored, so only
            /// folders can become tiles.
            /// </summary>
            public void Colocar(RectangleF rFilas, int ofsX, float ancho, float alto, float altoTexto, float off)
            {
                if (EsFichero) return;

                _enFila = false;

                // A negative space for the icon is clamped to zero, giving a zero-width tile.
                var disponible = alto - altoTexto;
                if (disponible < 0) disponible = 0;

                var width = Math.Min(disponible, ancho);
                _area = new RectangleF(rFilas.X + ofsX * (ancho + off), rFilas.Y, width, alto);
                _areaTexto = new RectangleF(_area.X, _area.Bottom - altoTexto, ancho, altoTexto);
            }

            /// <summary>
            /// Row placement inside a grid of columnas columns, used for the panel entries and the
            /// folder header.
            /// </summary>
            public void Colocar(RectangleF rFilas, int row, float altoFila, float altoBoton, float off, int columnas = 1, int columna = 0)
            {
                _enFila = true;

                var rowWidth = rFilas.Width / columnas;
                var x = rFilas.X + columna * rowWidth;

                _area = new RectangleF(x, rFilas.Y + row * altoFila, rowWidth, altoFila - off);
                // The name area starts after the square icon plus half the gap and fills the rest
                // of the column width.
                _areaTexto = new RectangleF(_area.X + altoBoton + off / 2f, _area.Y, rowWidth - altoBoton - off / 2f, _area.Height);
            }

            public bool Contiene(PointF pt)
            {
                return Visible() && _area.Contains(pt);
            }

            /// <summary>
            /// Used only for the folder header; its name is drawn at the larger 6-point font and
            /// left-aligned.
            /// </summary>
            public void DibujarCarpeta(Graphics graphics)
            {
                _boton.Dibujar(graphics, Encima, fondoNormal, fondoEncima, Pens.LightSlateGray);
                norsaDex.QuickRender.RenderMessage(Nombre, _areaTexto, carpeta_font, Brushes.Black, graphics, TextVerticalAlignment.Middle, TextHorizontalAlignment.Left);
            }

            /// <summary>
            /// Files use a light fill and folders the translucent blue. Rows put the name
            /// bottom-left; tiles centre it under the icon.
            /// </summary>
            public void Dibujar(Graphics graphics)
            {
                if (!Visible()) return;

                if (EsFichero)
                {
                    _boton.Dibujar(graphics, Encima, Brushes.WhiteSmoke, fondoEncima, Pens.LightSlateGray);
                }
                else _boton.Dibujar(graphics, Encima, fondoNormal, fondoEncima, Pens.LightSlateGray);

                if (_enFila)
                {
                    norsaDex.QuickRender.RenderMessage(Nombre, _areaTexto,
                        ALTO_EJEMPLO2_font, Brushes.Black, graphics,
                        TextVerticalAlignment.Bottom,
                        TextHorizontalAlignment.Left);
                }
                else
                {
                    norsaDex.QuickRender.RenderMessage(Nombre, _areaTexto,
                        ALTO_EJEMPLO_font, Brushes.Black, graphics,
                        TextVerticalAlignment.Bottom,
                        TextHorizontalAlignment.Center);
                }
            }

            /// <summary>
            /// Static fonts and brushes shared by all entries. ALTO_EJEMPLO2_font is also used for
            /// the page label in Render.
            /// </summary>
            public static Font ALTO_EJEMPLO_font = GH_FontServer.NewFont(GH_FontServer.Standard, 4f);
            public static Font ALTO_EJEMPLO2_font = GH_FontServer.NewFont(GH_FontServer.Standard, 4f);
            public static Font carpeta_font = GH_FontServer.NewFont(GH_FontServer.Standard, 6f);
            public static Brush fondoNormal = new SolidBrush(Color.FromArgb(200, Color.LightSkyBlue));
            public static Brush fondoEncima = Brushes.White;
            private string _ruta;
            internal string Nombre;
            private RectangleF _area;
            private RectangleF _areaTexto;
            private Boton _boton;
            public bool Encima = false;
            public bool EsFichero;
            private bool _enFila = false;
        }

        /// <summary>
        /// CLOSED and Examples are lasting states. The negative values mark a side button held
        /// down; RespondToMouseUp detects them by testing for a value below zero.
        /// </summary>
        private enum Modo
        {
            CLOSED = 1,
            Examples = 2,
            BACK = -1,
            FORWARD = -2,
        }

        private Medidas _medidas = new Medidas();
        private Modo _modoAbierto = Modo.CLOSED;
        /// <summary>
        /// The structure button is a Capsula, the only type that gets a hover background.
        /// </summary>
        private Boton _botonEstructura = new Boton(RectangleF.Empty, Boton.Tipo.Capsula);
        private Boton _paginadorRetroceder = new Boton(RectangleF.Empty, Boton.Tipo.FlechaIzquierda);
        private Boton _paginadorAvanzar = new Boton(RectangleF.Empty, Boton.Tipo.FlechaDerecha);
        private Boton _retroceder = new Boton(RectangleF.Empty, Boton.Tipo.FlechaIzquierda);
        private Boton _avanzar = new Boton(RectangleF.Empty, Boton.Tipo.FlechaDerecha);
        /// <summary>
        /// Kept across folder changes and clamped in Layout to 0..pages − 1.
        /// </summary>
        private int _paginaActual = 0;
        private int _paginasTotal = 1; // numero de paginas de la carpeta actual
        /// <summary>
        /// Stays 0 until the panel is laid out open, which keeps the side arrows hidden until then.
        /// </summary>
        private int _filasPorPagina = 0; // numero de ficheros por pagina
        private string _fileActualText;
        private string _volverTexto = Textos.VOLVER_LINEA;
        private string _buscarTexto = Textos.BUSCAR_LINEA;
        /// <summary>
        /// Disabled states of the two side buttons, refreshed in Layout and on each mouse-down.
        /// </summary>
        private bool _negarOpensCanvas;
        private bool _negarBuscar;
        private Brush _bgd1 = new SolidBrush(Color.FromArgb(150, 255, 255, 255));
        private Brush _bgd2 = new SolidBrush(Color.FromArgb(230, 255, 255, 255));
        private Pen _penFlechas = new Pen(Color.DodgerBlue, 2f);
        private Pen _penGris = new Pen(Color.Black, 1f);

        private bool _hayEspacio = false;   // hay suficiente espacio para mostrar las flechas de retroceder y avanzar
        /// <summary>
        /// Contents of _folderActual: subfolders first, then .gh files.
        /// </summary>
        private List<Entrada> _entradas;
        /// <summary>
        /// Header tiles: up to ten subfolders of the root, plus an optional extra tile.
        /// </summary>
        private List<Entrada> _salidas;
        private Example _owner;
        /// <summary>
        /// The folder shown in the panel; null until the first successful load.
        /// </summary>
        private Entrada _folderActual;
        /// <summary>
        /// Index of the chosen file in _entradas, or -1 when none is chosen. It is reset by every
        /// full reload of the list.
        /// </summary>
        private int _fileActiva = -1;
    }
}
